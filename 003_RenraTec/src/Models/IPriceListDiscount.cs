/*
 * Holds a discount inside a price list: a discount value, a RangeMin to RangeMax range in
 * RangeUnits, and a discount group. It loads by Guid or from a DataRow.
 */
using System;
using System.Data;

namespace RenraTec.Models
{
    public interface IPriceListDiscount
    {
        bool Active { get; set; }
        string Description { get; set; }
        double Discount { get; set; }
        string DiscountGroup { get; set; }
        Guid PriceListDiscountID { get; set; }
        Guid PriceListID { get; set; }
        double RangeMax { get; set; }
        double RangeMin { get; set; }
        string RangeUnits { get; set; }

        void Delete();
        void Delete(bool AddRevision);
        bool Load(Guid PriceListDiscountIDToLoad);
        bool LoadFromDataRow(DataRow dr1);
        bool Reload();
        Guid RowID();
        void Save();
    }
}
