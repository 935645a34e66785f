/*
 * Shows a JavaScript alert in the browser, then redirects or optionally closes the window. It then
 * ends the current response, so nothing the page writes afterwards reaches the client.
 */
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
            // Both the message and the URL are JavaScript-string encoded, so quotes or line breaks
            // inside them do not end the single-quoted literals.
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
            // 脚本先发出；随后结束响应，之后的代码不再执行，之后写出的内容也不再发送
            context.Response.Flush();
            context.Response.SuppressContent = true;
            context.Response.End();
        }
    }
}
