/*
 * Describes a fertilizer product: name, description, two column header lines, default units,
 * packaging, a short name, whether it is liquid, an NPKS_Percent value and gallons per tonne. It
 * also returns prices, either for a farm given by Guid or the defaults for an IFarm.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    public interface IFertilizer
    {
        string ColDescLine1 { get; set; }
        string ColDescLine2 { get; set; }
        string DefaultUnits { get; set; }
        string Description { get; set; }
        Guid FertilizerID { get; set; }
        string FertilizerName { get; set; }
        double GallonsUSPerTonne { get; set; }
        /// <summary>
        /// Read-only, unlike GallonsUSPerTonne beside it, so callers can only get it.
        /// </summary>
        double LbsPerImperialGallon { get; }
        Boolean Liquid { get; set; }
        NPKS_Percent npks { get; set; }
        Boolean Obsolete { get; set; }
        string Packaging { get; set; }
        string VRShortName { get; set; }

        void Delete();

        void Delete(Boolean AddRevision);

        Boolean Reload();
        Guid RowID();
        void Save();
        List<IProductPrice> IGetPricesForFarm(Guid FarmID);
        List<IProductPrice> IGetDefaultPrices(IFarm farm);
    }
}
