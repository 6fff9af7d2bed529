/*
 * Gives the rate and total product quantity, each with a unit, of a fertilizer and blend applied
 * to a plan's crop planting in an application period, in sort order.
 */
using System;
using System.Data;

namespace RenraTec.Models
{
    public interface IFertilityPlanCropPlantingBlend
    {
        string ApplicationPeriod { get; set; }
        IBlend IBlend { get; set; }
        Guid BlendID { get; set; }
        Guid FertilityPlanCropPlantingBlendID { get; set; }
        Guid FertilityPlanCropPlantingID { get; set; }
        IFertilizer IFertilizer { get; set; }
        Guid FertilizerID { get; set; }
        double Rate { get; set; }
        string RateUnit { get; set; }
        long SortOrder { get; set; }
        /// <summary>
        /// Settable apart from Rate, so nothing in the contract keeps the total and the rate in
        /// step.
        /// </summary>
        double TotalQuantityOfProduct { get; set; }
        string TotalQuantityUnit { get; set; }

        void Delete();

        void Delete(Boolean AddRevision);

        Boolean Load(Guid FertilityPlanCropPlantingBlendIDToLoad);
        bool LoadFromDataRow(DataRow dr1);
        Guid RowID();
        void Save();
    }
}
