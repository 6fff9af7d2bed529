/*
 * Checks InputChecker.CheckInput on contact-form values of each type: empty input gives 0, a
 * well-formed value gives 1, and a malformed one gives a negative code that differs by type.
 */
using BelroVan;
using Xunit;

namespace BelroVan.Tests
{
    public class InputCheckerTests
    {
        [Fact]
        public void ContactFormInputIsCheckedByType()
        {
            Assert.Equal(0, InputChecker.CheckInput("", "phone"));
            Assert.Equal(1, InputChecker.CheckInput("306-555-1234", "phone"));
            Assert.Equal(-2, InputChecker.CheckInput("555-12", "phone"));
            Assert.Equal(1, InputChecker.CheckInput("grower@farm.ca", "email"));
            Assert.Equal(-3, InputChecker.CheckInput("grower-at-farm", "email"));
            Assert.Equal(1, InputChecker.CheckInput("S7N 0W8", "postalcode"));
            Assert.Equal(-7, InputChecker.CheckInput("90210", "postalcode"));
        }
    }
}
