/*
 * Wraps a ProductPriceDB row as an IProductPrice, mapping each column to a typed property with no
 * database access of its own; Guid columns are kept as strings in the row and parsed on each read.
 * The fertilizer property looks up the product by its ID through FertilizerDB_Manager and wraps
 * the result in a Fertilizer bound to the same data context.
 */
using RenraTec.Models;
using RenraTec.Models.Messaging;
using System;

namespace BelroVan
{
    public class ProductPrice : IProductPrice
    {
        // Attributes stored in the ProductPriceDB object.
        ProductPriceDB productPriceDB;

        // DataContext for interacting with database
        private CRDataContext dataContext;

        #region "Creation methods"
        // Empty constructor
        public ProductPrice(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
            // Starts with a new empty row; values set through the properties live only in that
            // row.
            productPriceDB = new ProductPriceDB();
        }

        public ProductPrice(CRDataContext dataContext, ProductPriceDB productPriceDB)
        {
            this.dataContext = dataContext;
            // Uses the given row as the backing store for every property.
            this.productPriceDB = productPriceDB;
        }
        #endregion

        #region Accessors
        /// <summary>
        /// The accessors pass straight through to the row, with no validation or change tracking
        /// here.
        /// </summary>
        public  DateTime DateFrom { get => productPriceDB.dateFrom; set => productPriceDB.dateFrom = value; }
        public  string DateFromMode { get => productPriceDB.dateFromMode; set => productPriceDB.dateFromMode = value; }
        public DateTime DateTo { get => productPriceDB.dateTo; set => productPriceDB.dateTo = value; }
        public string DateToMode { get => productPriceDB.dateToMode; set => productPriceDB.dateToMode = value; }
        public string Description { get => productPriceDB.description; set => productPriceDB.description = value; }
        public double Discount { get => productPriceDB.discount; set => productPriceDB.discount = value; }
        public double ListPrice { get => productPriceDB.listPrice; set => productPriceDB.listPrice = value; }
        public double Price { get => productPriceDB.price; set => productPriceDB.price = value; }
        /// <summary>
        /// The setter stores value.ToString() and the getter parses it with new Guid, so a round
        /// trip returns the same Guid; a null or malformed stored string throws on read.
        /// </summary>
        public Guid PriceListID { get => new Guid(productPriceDB.priceListID); set => productPriceDB.priceListID = value.ToString(); }
        public string PriceUnit { get => productPriceDB.priceUnit; set => productPriceDB.priceUnit = value; }
        public string ProductCategory { get => productPriceDB.productCategory; set => productPriceDB.productCategory = value; }
        public string ProductGroup { get => productPriceDB.productGroup; set => productPriceDB.productGroup = value; }
        public Guid ProductID { get => new Guid(productPriceDB.productID); set => productPriceDB.productID = value.ToString(); }

        // Loads the fertilizer that this product price refers to
        public IFertilizer IFertilizer           
        {
            get
            {
                // Looks up the product by the raw productID string; when the lookup returns null,
                // the property returns null too.
                var fertilizerDB = FertilizerDB_Manager.getFertilizer(productPriceDB.productID);
                if (fertilizerDB != null)
                {
                    // A new Fertilizer wrapper is built on every read, sharing this object's data
                    // context.
                    BelroVan.CoreModels.Fertilizer fertilizer = new BelroVan.CoreModels.Fertilizer(dataContext, fertilizerDB);
                    return fertilizer;
                }
                return null;
            }
            set => throw new NotImplementedException();
        }
        public Guid ProductPriceID { get => new Guid(productPriceDB.productPriceID); set => productPriceDB.productPriceID = value.ToString(); }
        public bool CalculatePrice { get => productPriceDB.calculatePrice; set => productPriceDB.calculatePrice = value; }
        public string DateFromSeason => throw new NotImplementedException();
        public string DateRangeString => throw new NotImplementedException();
        public string ProductName => throw new NotImplementedException();
        #endregion

        /// <summary>
        /// The row identity is the product price ID, so RowID throws just as that getter does when
        /// the stored ID cannot be parsed.
        /// </summary>
        public Guid RowID() => ProductPriceID;
        public void Delete() => throw new NotImplementedException();
        public void Delete(bool AddRevision) => throw new NotImplementedException();
        public bool Load(Guid ProductPriceIDToLoad) => throw new NotImplementedException();
        public bool LoadFromDataRow(System.Data.DataRow dr1) => throw new NotImplementedException();
        public void Recalculateprice() => throw new NotImplementedException();
        public bool Reload() => throw new NotImplementedException();
        public void Save() => throw new NotImplementedException();
    }
}
