/*
 * Describes one variety sown in a crop planting, with its seeding rate and unit, and returns the
 * ICropPlantingYield entries, the type that carries a CropPlantingVarietyID back to this one.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace RenraTec.Models
{
    public interface ICropPlantingVariety
    {
        /// <summary>
        /// Read-only, unlike every other property here, so callers can only get it.
        /// </summary>
        string CropAndVarietyPlantedString { get; }
        ICropPlanting ICropPlanting { get; set; }
        Guid CropPlantingID { get; set; }
        Guid CropPlantingVarietyID { get; set; }
        ICropVariety ICropVariety { get; set; }
        string CropVarietyDescription { get; set; }
        Guid CropVarietyID { get; set; }
        string CropVarietyName { get; set; }
        double Rate { get; set; }
        string RateUnit { get; set; }

        void Delete();
        void Delete(Boolean AddRevision);
        Boolean Load(Guid CropPlantingVarietyIDToLoad);
        void LoadFromDataRow(DataRow dr1);
        Guid RowID();
        void Save();
        List<ICropPlantingYield> ICropPlantingYields();
    }
}
