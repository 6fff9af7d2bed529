/*
 * Carries the crop year whose acreage the crop summary screen totals.
 */
namespace BelroVan
{
    public class CropSummary_Args 
    {
        public int cropYear
        {
            get;
            set;
        }
    }
}
