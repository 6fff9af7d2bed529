/*
 * Declares a fertilizer blend of six fertilizer slots, with liquid and obsolete flags, loading and
 * saving, and pricing by crop year. A small repository fetches a blend by ID or creates a new one.
 */
using System;

namespace RenraTec.Models
{
    public interface IBlend
    {
        string ApplicationPeriod { get; set; }
        Guid BlendID { get; set; }
        string ColDescLine1 { get; set; }
        string ColDescLine2 { get; set; }
        string DefaultUnits { get; set; }
        string Description { get; set; }
        Guid FarmID { get; set; }

        /// <summary>
        /// The slots run in parallel: FertilizerIDn goes with IFertilizern and FertilizerPctn for n
        /// from 1 to 6.
        /// </summary>
        Guid FertilizerID1 { get; set; }
        IFertilizer IFertilizer1 { get; set; }
        Guid FertilizerID2 { get; set; }
        IFertilizer IFertilizer2 { get; set; }
        Guid FertilizerID3 { get; set; }
        IFertilizer IFertilizer3 { get; set; }
        Guid FertilizerID4 { get; set; }
        IFertilizer IFertilizer4 { get; set; }
        Guid FertilizerID5 { get; set; }
        IFertilizer IFertilizer5 { get; set; }
        Guid FertilizerID6 { get; set; }
        IFertilizer IFertilizer6 { get; set; }

        double FertilizerPct1 { get; set; }
        double FertilizerPct2 { get; set; }
        double FertilizerPct3 { get; set; }
        double FertilizerPct4 { get; set; }
        double FertilizerPct5 { get; set; }
        double FertilizerPct6 { get; set; }
        bool Liquid { get; set; }
        bool Obsolete { get; set; }

        string VRShortName { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        double LbsPerImperialGallon();
        bool Load(Guid BlendIDToLoad);

        bool Reload();

        Guid RowID();

        void Save();

        int IFertilizerCount();

        /// <summary>
        /// Price depends on the crop year passed in, so the same blend can price differently across
        /// years.
        /// </summary>
        PricePerQuantity IPricePerUnit(int cropYear);
    }

    public interface IBlendRepository
    {
        /// <summary>
        /// GetByID fetches an existing blend, while CreateNew makes a fresh one.
        /// </summary>
        IBlend GetByID(Guid id);
        IBlend CreateNew();
    }
}
