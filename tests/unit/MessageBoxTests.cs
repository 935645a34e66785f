using System.IO;
using System.Web;
using NUnit.Framework;
using WebMessageBox;

namespace UnitTests
{
    [TestFixture]
    public class MessageBoxTests
    {
        private StringWriter output;

        [SetUp]
        public void FakeRequest()
        {
            output = new StringWriter();
            // The response writes into the StringWriter. Show calls Response.End, so the context
            // also gets an application instance.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(output));
            HttpContext.Current.ApplicationInstance = new HttpApplication();
        }

        [TearDown]
        public void Clear()
        {
            // HttpContext.Current is static, so it is cleared to keep one test's request out of
            // the next.
            HttpContext.Current = null;
        }

        [Test]
        public void AlertThenGoToThePage()
        {
            MessageBox.Show("It's </script>\n", "admin_login.aspx");
            Assert.AreEqual("<script language='javascript' type='text/javascript'>alert('It\\u0027s \\u003c/script\\u003e\\n');location.href='admin_login.aspx';</script>", output.ToString());
            // the page's own output after the call is dropped
            Assert.IsTrue(HttpContext.Current.Response.SuppressContent);
        }

        [Test]
        public void AlertThenCloseTheWindow()
        {
            MessageBox.Show("sent", true);
            Assert.AreEqual("<script language='javascript' type='text/javascript'>alert('sent');window.close();</script>", output.ToString());
        }
    }
}
