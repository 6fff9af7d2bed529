/*
 * Checks the area converter between acres and hectares in both directions, its pass-through when
 * both units match, and the unit labels it returns.
 */
using RenraTec.Helper;
using Xunit;

namespace RenraTec.Tests
{
    public class UnitConversionTests
    {
        [Fact]
        public void FieldAreaConvertsBetweenAcresAndHectares()
        {
            // 100 acres is 40.4686 ha and 100 ha is 247.105 ac; the last argument is the number of
            // decimal places compared.
            Assert.Equal(40.4686, AcresConverter.ConvertUnits(100, "acres", "hectares"), 4);
            Assert.Equal(247.105, AcresConverter.ConvertUnits(100, "hectares", "acres"), 3);
            Assert.Equal(12.5, AcresConverter.ConvertUnits(12.5, "acres", "acres"));
            Assert.Equal("ha", AcresConverter.AcresUnitAbbreviation("hectares"));
            Assert.Equal("bu/ac", AcresConverter.AcresUnitToYieldGoalUnits("acres"));
        }
    }
}
