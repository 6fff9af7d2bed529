/*
 * Checks the root-depth helper: how deep a crop's roots reach for a given second argument, and
 * what fraction of the roots it places between two depths.
 */
using RenraTec.Helper;
using Xunit;

namespace RenraTec.Tests
{
    public class RootDepthTests
    {
        [Fact]
        public void RootsGrowTwoCentimetresADayUpToTheCropsReportedMaximum()
        {
            Assert.Equal(100, RootTotalDepth.getMaxRootDepth_cm(Crop.CropTypes.Wheat, 50));
            // The expected values are 100 for 50 and 300 for 200 rather than 400, so wheat's depth
            // is 2 per unit up to a ceiling of 300.
            Assert.Equal(300, RootTotalDepth.getMaxRootDepth_cm(Crop.CropTypes.Wheat, 200));
        }

        [Fact]
        public void TheWholeRootZoneHoldsAllTheRootsWhicheverWayTheDepthsAreGiven()
        {
            double depth = RootTotalDepth.getMaxRootDepth_cm(Crop.CropTypes.Canola, 40);
            // From the surface to the full depth must hold every root, to 9 decimal places.
            Assert.Equal(1, RootTotalDepth.getFractionOfRootsBetweenXandYcmForCropType(0, depth, depth, Crop.CropTypes.Canola), 9);
            // The bounds go in as 30 then 0, the reverse of the call above, and the top 30 cm must
            // still hold at least half of the roots.
            double top = RootTotalDepth.getFractionOfRootsBetweenXandYcmForCropType(30, 0, depth, Crop.CropTypes.Canola);
            Assert.InRange(top, 0.5, 1);
        }
    }
}
