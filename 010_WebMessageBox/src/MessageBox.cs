using System.Web;

namespace WebMessageBox
{
    /// <summary>
    /// 弹出提示框，然后转到指定页面或关闭窗口；之后的页面输出不再发送
    /// </summary>
    public static class MessageBox
    {
        public static void Show(string message, string url)
        {
            Write("alert('" + HttpUtility.JavaScriptStringEncode(message) + "');location.href='" + HttpUtility.JavaScriptStringEncode(url) + "';");
        }

        public static void Show(string message, bool close)
        {
            Write("alert('" + HttpUtility.JavaScriptStringEncode(message) + "');" + (close ? "window.close();" : ""));
        }

        private static void Write(string script)
        {
            HttpContext context = HttpContext.Current;
            context.Response.Write("<script language='javascript' type='text/javascript'>" + script + "</script>");
            // Response.End would throw ThreadAbortException into the callers' try/catch: the
            // script is sent now, and what the page writes after it is dropped.
            context.Response.Flush();
            context.Response.SuppressContent = true;
            context.ApplicationInstance.CompleteRequest();
        }
    }
}
