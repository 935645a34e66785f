using NUnit.Framework;
using WebValidateCode;

namespace UnitTests
{
    [TestFixture]
    public class ValidateCodeTests
    {
        [Test]
        public void CodeHasTheAskedLengthOfDigitsAndAToF()
        {
            ValidateCode code = new ValidateCode();
            code.CodeLoad(4);
            StringAssert.IsMatch("^[0-9A-F]{4}$", code.StrCode);
            code.CodeLoad(300);
            StringAssert.IsMatch("^[0-9A-F]{300}$", code.StrCode);
            // In 300 characters both a digit and a letter A to F are expected, so both ranges are
            // used.
            StringAssert.IsMatch("[0-9]", code.StrCode);
            StringAssert.IsMatch("[A-F]", code.StrCode);
        }
    }
}
