/*
 * Carries the seed-rate record, add flag and crop year into the calculator screen.
 */
using Xamarin.Forms;

namespace BelroVan
{
	public class SeedRateCalc_Args
	{
		public FarmSeedRateCalcDB seedRateDB { get; set; }
		public bool isAdd { get; set; }
		public int cropYear { get; set; }

		public SeedRateCalc_Args()
		{
            
		}
	}
}
