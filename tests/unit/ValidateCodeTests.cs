/*
 * Tests for ValidateCode run against a fake HttpContext that is set before each test and cleared
 * after it, because CodeLoad writes its image to the current response. One test checks the code's
 * length and characters; the other captures the sent bytes and decodes them as an image.
 */
using System.Drawing;
using System.IO;
using System.Web;
using NUnit.Framework;
using WebValidateCode;

namespace UnitTests
{
    [TestFixture]
    public class ValidateCodeTests
    {
        [SetUp]
        public void FakeRequest()
        {
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(new StringWriter()));
        }

        [TearDown]
        public void Clear()
        {
            HttpContext.Current = null;
        }

        [Test]
        public void CodeHasTheAskedLengthOfDigitsAndAToF()
        {
            ValidateCode code = new ValidateCode();
            code.CodeLoad(4);
            StringAssert.IsMatch("^[0-9A-F]{4}$", code.StrCode);
            code.CodeLoad(300);
            StringAssert.IsMatch("^[0-9A-F]{300}$", code.StrCode);
            // At 300 characters, both digits and A to F letters are expected to appear.
            StringAssert.IsMatch("[0-9]", code.StrCode);
            StringAssert.IsMatch("[A-F]", code.StrCode);
        }

        [Test]
        public void CodeLoadSendsTheImage()
        {
            MemoryStream sent = new MemoryStream();
            // The filter collects the response bytes once Flush runs.
            HttpContext.Current.Response.Filter = sent;
            new ValidateCode().CodeLoad(4);
            HttpContext.Current.Response.Flush();
            Assert.AreEqual("image/gif", HttpContext.Current.Response.ContentType);
            using (Bitmap image = new Bitmap(new MemoryStream(sent.ToArray()))) Assert.AreEqual(new Size(60, 20), image.Size);
        }
    }
}
