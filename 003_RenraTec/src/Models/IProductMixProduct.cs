/*
 * Holds one herbicide entry in a product mix, with its rate and rate type as text, group,
 * rain-fast hours, notes and sort order.
 */
using System;
namespace RenraTec.Models
{
    public interface IProductMixProduct
    {
        string HerbicideGroup { get; set; }
        Guid HerbicideID { get; set; }
        string HerbicideName { get; set; }
        /// <summary>
        /// This read-only text combines the herbicide name and rate, and has no setter on this
        /// interface.
        /// </summary>
        string HerbicideNameAndRate { get; }
        string HoursRainFast { get; set; }
        string Notes { get; set; }
        Guid ProductMixID { get; set; }
        Guid ProductMixProductID { get; set; }
        string Rate { get; set; }
        string RateType { get; set; }
        long SortOrder { get; set; }

        void Delete();
        void Delete(bool AddRevision);
        bool Load(Guid ProductMixProductIDToLoad);
        bool Reload();
        Guid RowID();
        void Save();
    }
}
