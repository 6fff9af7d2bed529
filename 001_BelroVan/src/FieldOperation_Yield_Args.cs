/*
 * Carries a crop planting yield record and the callback to run on accept.
 */
namespace BelroVan
{
    public class FieldOperation_Yield_Args
    {
        public CropPlantingYieldDB cropPlantingYieldDB { get; set; }
        public FieldOperationYieldCallback acceptCallback { get; set; }
    }
}
