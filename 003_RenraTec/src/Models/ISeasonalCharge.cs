/*
 * Records a seasonal charge tied to company, grower, farm, field, crop planting and field work
 * order. It carries season, type, description, details, a JSON form, a not-chargeable flag, the
 * creator's contact and a time in ticks.
 */
using System;
using System.Data;
namespace RenraTec.Models
{
    public interface ISeasonalCharge
    {
        Guid CompanyID { get; set; }
        Guid CreatedByContactID { get; set; }
        Guid CropPlantingID { get; set; }
        Guid FarmID { get; set; }
        Guid FieldID { get; set; }
        Guid FieldWorkOrderID { get; set; }
        Guid GrowerID { get; set; }
        bool NotChargeable { get; set; }
        string Season { get; set; }
        string SeasonalChargeDescription { get; set; }
        string SeasonalChargeDetails { get; set; }
        Guid SeasonalChargeID { get; set; }
        string SeasonalChargeJson { get; set; }
        string SeasonalChargeType { get; set; }
        long TimeStampTicks { get; set; }

        void Delete();
        void Delete(bool AddRevision);
        bool Load(Guid seasonalChargeIDToLoad);
        /// <summary>
        /// This LoadFromDataRow returns void, unlike the bool-returning versions in the price
        /// interfaces.
        /// </summary>
        void LoadFromDataRow(DataRow dr1);
        bool Reload();
        Guid RowID();
        void Save();
    }
}
