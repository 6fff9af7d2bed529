/*
 * Prices a product within a price list, with DateFrom and DateTo bounds that each have a mode
 * string. It holds the list price, discount and price with a price unit, and exposes
 * Recalculateprice and loading from a DataRow.
 */
using System;
using System.Data;

namespace RenraTec.Models
{
    public interface IProductPrice
    {
        bool CalculatePrice { get; set; }
        DateTime DateFrom { get; set; }
        string DateFromMode { get; set; }
        /// <summary>
        /// DateFromSeason, DateRangeString and ProductName are getter-only text views.
        /// </summary>
        string DateFromSeason { get; }
        string DateRangeString { get; }
        DateTime DateTo { get; set; }
        string DateToMode { get; set; }
        string Description { get; set; }
        double Discount { get; set; }
        double ListPrice { get; set; }
        double Price { get; set; }
        Guid PriceListID { get; set; }
        string PriceUnit { get; set; }
        string ProductCategory { get; set; }
        string ProductGroup { get; set; }
        Guid ProductID { get; set; }
        /// <summary>
        /// The product appears both as ProductID and as an IFertilizer object.
        /// </summary>
        IFertilizer IFertilizer { get; set; }
        string ProductName { get; }
        Guid ProductPriceID { get; set; }

        void Delete();
        void Delete(bool AddRevision);
        bool Load(Guid ProductPriceIDToLoad);
        bool LoadFromDataRow(DataRow dr1);
        void Recalculateprice();
        bool Reload();
        Guid RowID();
        void Save();
    }
}
