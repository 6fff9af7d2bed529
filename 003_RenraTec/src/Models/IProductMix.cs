/*
 * Describes a named product mix keyed by company and tied to a crop and crop variety, with a sort
 * order.
 */
using System;
namespace RenraTec.Models
{
    public interface IProductMix
    {
        Guid CompanyID { get; set; }
        Guid CropID { get; set; }
        Guid CropVarietyID { get; set; }
        string Description { get; set; }
        Guid ProductMixID { get; set; }
        long SortOrder { get; set; }

        void Delete();
        void Delete(bool AddRevision);
        bool Load(Guid ProductMixIDToLoad);
        bool Reload();
        Guid RowID();
        void Save();
    }
}
