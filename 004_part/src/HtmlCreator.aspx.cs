/*
 * Serves news list and news detail pages as cached static HTML. For a valid request it builds the
 * dynamic page URL and a matching .html path. When the file is missing or more than one hour old,
 * it fetches the page over HTTP from this same server's local address and writes the body to disk.
 * It then redirects the browser to the static file, and sends invalid requests to the error page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net;
using System.IO;

public partial class Utility_HtmlCreator : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        DataLoad();
    }
    private void DataLoad()
    {
        string FromUrl = null;
        string SaveTo = null;
        // Only these two page kinds are cached; any other file value falls through to the error
        // redirect at the end.
        if (Request.QueryString["file"] == "newslist" || Request.QueryString["file"] == "shownews")
        {
            // Convert.ToInt32 turns a missing id into 0, so absent or non-positive ids also end at
            // the error redirect.
            if (Convert.ToInt32(Request.QueryString["id"]) > 0)
            {
                // StrPage stays null when page is absent or below 1, so page one and an unpaged
                // request share one cached file.
                string StrPage = Convert.ToInt32(Request.QueryString["page"]) < 1 ? null : "&page=" + Convert.ToInt32(Request.QueryString["page"]);
                if (Request.QueryString["file"] == "newslist")
                {
                    FromUrl = ApplicationInfo.ApplicationPath + "/newslist.aspx?id=" + Request.QueryString["id"] + StrPage;
                    // Example: file=newslist&id=5&page=2 fetches newslist.aspx?id=5&page=2 and
                    // saves c5p2.html; without page it saves c5.html. Detail pages use the n
                    // prefix instead.
                    SaveTo = ApplicationInfo.ApplicationPath + "/c" + Request.QueryString["id"] + (StrPage == null ? null : "p" + Convert.ToInt32(Request.QueryString["page"])) + ".html";
                }
                else
                {
                    FromUrl = ApplicationInfo.ApplicationPath + "/shownews.aspx?id=" + Request.QueryString["id"] + StrPage;
                    SaveTo = ApplicationInfo.ApplicationPath + "/n" + Request.QueryString["id"] + (StrPage == null ? null : "p" + Convert.ToInt32(Request.QueryString["page"])) + ".html";
                }

                if (!File.Exists(Server.MapPath(SaveTo)))
                {
                    HttpWebRequest Req = (HttpWebRequest)WebRequest.Create(LocalBaseUrl() + FromUrl);
                    // The request goes to the raw local IP, so the Host header is set to the
                    // client's original authority.
                    Req.Host = Request.Url.Authority;
                    HttpWebResponse Res = (HttpWebResponse)Req.GetResponse();
                    Stream ResStream = Res.GetResponseStream();
                    // The body is both read and written as gb2312, so the saved file uses the same
                    // encoding as the fetched page.
                    StreamReader Read = new StreamReader(ResStream, System.Text.Encoding.GetEncoding("gb2312"));

                    string Str = Read.ReadToEnd();
                    Read.Close();

                    StreamWriter Write = new StreamWriter(Server.MapPath(SaveTo), false, System.Text.Encoding.GetEncoding("gb2312"));
                    Write.Write(Str);
                    Write.Close();
                }
                else
                {
                    // Regenerates only when the last write is more than one hour old; a fresher
                    // file is served as is.
                    if ((DateTime.Now - File.GetLastWriteTime(Server.MapPath(SaveTo))).TotalHours > 1)
                    {
                        HttpWebRequest Req = (HttpWebRequest)WebRequest.Create(LocalBaseUrl() + FromUrl);
                        Req.Host = Request.Url.Authority;
                        HttpWebResponse Res = (HttpWebResponse)Req.GetResponse();
                        Stream ResStream = Res.GetResponseStream();
                        StreamReader Read = new StreamReader(ResStream, System.Text.Encoding.GetEncoding("gb2312"));

                        string Str = Read.ReadToEnd();
                        Read.Close();

                        StreamWriter Write = new StreamWriter(Server.MapPath(SaveTo), false, System.Text.Encoding.GetEncoding("gb2312"));
                        Write.Write(Str);
                        Write.Close();
                    }
                }
                // Redirects to the static file whether it was just written or reused.
                Response.Redirect(SaveTo);
                return;
            }
        }
        Response.Redirect(ApplicationInfo.ApplicationPath + "/error.aspx?error=dataload");
    }

    //本机地址，页面始终从当前服务器获取
    private string LocalBaseUrl()
    {
        IPAddress Addr = IPAddress.Parse(Request.ServerVariables["LOCAL_ADDR"]);
        string HostPart = Addr.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6 ? "[" + Addr.ToString() + "]" : Addr.ToString();
        return "http://" + HostPart + ":" + Request.Url.Port;
    }
}
