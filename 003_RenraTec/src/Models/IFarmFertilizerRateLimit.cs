/*
 * Holds per-farm settings tied to a fertilizer and a blend by Guid, with category, product,
 * aggressiveness and soil moisture rating; it offers save and delete but no load.
 */
using System;

namespace RenraTec.Models
{
    public interface IFarmFertilizerRateLimit
    {
        string Aggressiveness { get; set; }
        Guid BlendID { get; set; }
        string Category { get; set; }
        Guid FarmFertilizerRateLimitID { get; set; }
        Guid FarmID { get; set; }
        Guid FertilizerID { get; set; }
        string Product { get; set; }
        string SoilMoistureRating { get; set; }

        void Delete();

        void Delete(Boolean AddRevision);
        Guid RowID();
        void Save();
    }
}
