/*
 * Links a crop planting to a fertility plan with a sort order. It lists the blends assigned to
 * that planting, whose FertilityPlanCropPlantingID points back here. It loads by Guid or from a
 * DataRow.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace RenraTec.Models
{
    public interface IFertilityPlanCropPlanting
    {
        ICropPlanting ICropPlanting { get; set; }

        Guid CropPlantingID { get; set; }
        IFertilityPlan IFertilityPlan { get; set; }
        Guid FertilityPlanCropPlantingID { get; set; }

        Guid FertilityPlanID { get; set; }
        long SortOrder { get; set; }

        bool Delete();

        bool Delete(Boolean AddRevision);

        bool Load(Guid FertilityPlanCropPlantingIDToLoad);
        bool LoadFromDataRow(DataRow dr1);
        bool Reload();
        Guid RowID();
        bool Save();
        List<IFertilityPlanCropPlantingBlend> IFertilityPlanCropPlantingBlends();
    }
}
