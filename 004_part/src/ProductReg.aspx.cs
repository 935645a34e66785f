/*
 * Handles product activation against the ActiveCode stored in Config/RegInfo.config. With no
 * stored code, it builds a serial from the ApplicationName app setting and shows it for copying.
 * To do this, it double-hashes each character and concatenates the results. With a stored code, it
 * derives the expected code from that serial and compares. A match sets the Actived application
 * flag and goes to the home page. A mismatch clears the stored code and shows the serial again.
 * The activation button saves the entered code for the next check.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Text;
using WebMessageBox;

public partial class Utility_ProductReg : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // DataLoad runs only on the first request, so a postback from the activation button does
        // not re-check or rewrite the config.
        if (!Page.IsPostBack)
        {
            DataLoad();
        }
    }
    private void DataLoad()
    {
        //先检测是否已经激活，如果已经激活，将激活信息跳转
        XmlDocument xd = new XmlDocument();
        xd.Load(Server.MapPath("../Config/RegInfo.config"));

        //如果激活过
        if (xd.GetElementsByTagName("ActiveCode").Item(0).FirstChild.InnerText != "")
        {
            //生成激活信息
            string strRegCode = System.Configuration.ConfigurationManager.AppSettings["ApplicationName"];
            StringBuilder strBuilder = new StringBuilder();

            for (int i = 0; i < strRegCode.Length; i++)
            {
                strBuilder.Append(GetActiveCode(strRegCode.Substring(i, 1)));
            }
            strRegCode = strBuilder.ToString();

            // Example: a two-character name gives two 32-character hashes, 64 characters in all.
            // The first and last are dropped, and the remaining 62 are double-hashed into the
            // 32-character expected code.
            strRegCode = GetActiveCode(strRegCode.Substring(1, strRegCode.Length - 2));

            if (strRegCode == xd.GetElementsByTagName("ActiveCode").Item(0).FirstChild.InnerText)
            {
                Application["Actived"] = true;
                Response.Redirect("../index.aspx");
            }
            else
            {
                // A wrong stored code is erased and saved, so the next load takes the
                // not-activated branch.
                xd.GetElementsByTagName("ActiveCode").Item(0).FirstChild.InnerText = "";
                xd.Save(Server.MapPath("../Config/RegInfo.config"));

                // The serial shown is the full concatenation, not the trimmed value used for the
                // expected code.
                CopyTxt.Value = strBuilder.ToString();

                Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "jscript",
                    "<script language='javascript' type='text/javascript'>alert('激活码无效，请重新激活。')</script>");
            }
        }
        else  //否则让用户进行激活，返回激活信息
        {
            string strRegCode = System.Configuration.ConfigurationManager.AppSettings["ApplicationName"];
            
            if (!string.IsNullOrEmpty(strRegCode))
            {
                StringBuilder strBuilder = new StringBuilder();
                for (int i = 0; i < strRegCode.Length; i++)
                {
                    strBuilder.Append(GetActiveCode(strRegCode.Substring(i, 1)));
                }
                CopyTxt.Value = strBuilder.ToString();
            }
            else
            {
                CopyTxt.Value = "对不起，生成序列号失败，请先设置 Web.config 中的网站名称。";
            }
        }

        //载入HEAD:
        Header.Title = "荒野新闻系统 - 产品激活";

        HeaderTextInfo hti = new HeaderTextInfo();
        hti.DefaultScriptPath = "../";
        hti.GetDefaultHeader(this, "\t<script language=\"javascript\" src=\"../JScript/CopyText.js\" type=\"text/javascript\"></script>" + Environment.NewLine);
        this.EnableViewState = false;
    }

    //字符串两次转MD5
    private string GetActiveCode(string instr)
    {
        // The md5 format returns the digest as a 32-character hex string, so the second pass
        // hashes that hex text.
        instr = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(instr, "md5");
        instr = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(instr, "md5");
        return instr;
    }

    protected void ActivationBtn_Click(object sender, EventArgs e)
    {
        XmlDocument xd = new XmlDocument();
        xd.Load(Server.MapPath("../Config/RegInfo.config"));
        // The entered text is stored trimmed but unchecked; DataLoad verifies it on the next load.
        xd.GetElementsByTagName("ActiveCode").Item(0).FirstChild.InnerText = ActivationTxt.Text.Trim();
        xd.Save(Server.MapPath("../Config/RegInfo.config"));
        // Removing Actived clears any earlier activation; DataLoad sets it again only after a
        // matching code.
        Application.Remove("Actived");
        MessageBox.Show("感谢您激活本产品，程序将自动对激活码进行验证，如验证成功将去除使用限制。", "../index.aspx");
    }
}
