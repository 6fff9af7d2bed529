/*
 * Describes a titled fertility plan for one farm, contact and crop year. It reaches its blends and
 * its crop plantings, either all of them or the one matching a given ICropPlanting.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    public interface IFertilityPlan
    {
        int CropYear { get; set; }

        DateTime DateCreated { get; set; }
        string Description { get; set; }
        IFarm IFarm { get; set; }

        Guid FarmContactID { get; set; }

        Guid FarmID { get; set; }
        Guid FertilityPlanID { get; set; }
        string FertilityPlanTitle { get; set; }

        void Delete();

        void Delete(Boolean AddRevision);

        Boolean Load(Guid FertilityPlanIDToLoad);
        Boolean Reload();
        Guid RowID();
        void Save();
        void IFixFertilityPlanCropPlantingBlends();
        List<IFertilityPlanBlend> IFertilityPlanBlends();
        /// <summary>
        /// Looks up by an ICropPlanting object rather than by its CropPlantingID.
        /// </summary>
        IFertilityPlanCropPlanting IFertilityPlanCropPlanting(ICropPlanting cropPlanting);
        List<IFertilityPlanCropPlanting> IFertilityPlanCropPlantings();
    }
}
