/*
 * Saves, deletes, compares, copies and lists product mix records, and builds a readable list of
 * the products in a mix. Most methods use the user database reached through
 * Global.navigationState, while the two list methods take it as a parameter. Save and Delete stamp
 * dateChanged with UTC ticks and queue a JSON form of the record for upload; the second
 * toJsonObject argument is true only when deleting. Save uses DataIsTheSameAs so that it writes
 * only when a compared field differs. ProductMixesForCrops narrows the company's mixes to a set of
 * crops.
 */
namespace BelroVan
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Globalization;

    public static class ProductMixDB_Manager
    {

        #region Save/Delete ProductMixDB methods...

        /// <summary>
        /// Stamps and updates every row with this mix's ID, queues one upload entry per row with
        /// the delete flag set, then deletes all of them. It returns true whatever the number of
        /// matching rows, including none.
        /// </summary>
        public static bool Delete(this ProductMixDB productMixDB)
        {
            UserDatabase dbconn = Global.navigationState.userDatabase;

            DatabaseWrapper conn = dbconn.getCon();

            var productMixes = conn.Query<ProductMixDB>("select * from ProductMixDB where productMixID=?", productMixDB.productMixID);
            foreach (ProductMixDB prodMix in productMixes)
            {
                prodMix.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                // The update stores the stamp on the row before the delete statement removes it.
                conn.Update(prodMix);

                dbconn.addUploadString(ProductMixDB_Sync.toJsonObject(prodMix, true), prodMix.productMixID, typeof(ProductMixDB).ToString());
            }

            var sql = "delete from ProductMixDB where productMixID=?";
            conn.Query<ProductMixDB>(sql, productMixDB.productMixID);

            return true;
        }

        /// <summary>
        /// Inserts when no row has this ID, and otherwise updates only when a compared field
        /// differs. It returns true only when a write was made and an upload entry was queued, so
        /// saving an unchanged mix returns false.
        /// </summary>
        public static bool Save(this ProductMixDB productMixDB)
        {
            bool saved = false;

            UserDatabase dbconn = Global.navigationState.userDatabase;

            DatabaseWrapper conn = dbconn.getCon();
            ProductMixDB origProductMix = null;
            var productMixes = conn.Query<ProductMixDB>("select * from ProductMixDB where productMixID=?", productMixDB.productMixID);
            if ((productMixes != null) && (productMixes.Count > 0))
            {
                origProductMix = productMixes[0];
            }
            if (origProductMix != null)
            {
                
                // update existing record...
                if (!DataIsTheSameAs(productMixDB, origProductMix))
                {
                    // dateChanged is outside the comparison, so this stamp never affects whether a
                    // later save writes.
                    productMixDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    conn.Update(productMixDB);

                    dbconn.addUploadString(ProductMixDB_Sync.toJsonObject(productMixDB, false), productMixDB.productMixID, typeof(ProductMixDB).ToString());
                    saved = true;
                }
                
            }
            else
            {
                // insert new record...
                productMixDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                conn.Insert(productMixDB);

                dbconn.addUploadString(ProductMixDB_Sync.toJsonObject(productMixDB, false), productMixDB.productMixID, typeof(ProductMixDB).ToString());
                saved = true;
            }

       
            return saved;
        }
        #endregion Save/Delete ProductMixDB methods...

        /// <summary>
        /// Compares ID, company, description, sort order, crop and crop variety, in that order.
        /// dateChanged and previousDateChanged are ignored.
        /// </summary>
        public static bool DataIsTheSameAs(this ProductMixDB productMix1, ProductMixDB productMix2)
        {
            if (productMix1.productMixID != productMix2.productMixID)
            {
                return false;
            }
            if (productMix1.companyID != productMix2.companyID)
            {
                return false;
            }
            if (productMix1.description != productMix2.description)
            {
                return false;
            }
            if (productMix1.sortOrder != productMix2.sortOrder)
            {
                return false;
            }
            if (productMix1.cropID != productMix2.cropID)
            {
                return false;
            }
            if (productMix1.cropVarietyID != productMix2.cropVarietyID)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unlike DataIsTheSameAs, both Clone and CopyInto also carry the two change dates.
        /// </summary>
        public static ProductMixDB Clone(this ProductMixDB source)
        {
            ProductMixDB destination = new ProductMixDB();

            destination.productMixID = source.productMixID;
            destination.companyID = source.companyID;
            destination.description = source.description;
            destination.sortOrder = source.sortOrder;
            destination.cropID = source.cropID;
            destination.cropVarietyID = source.cropVarietyID;
            destination.dateChanged = source.dateChanged;
            destination.previousDateChanged = source.previousDateChanged;

            return destination;
        }

        /// <summary>
        /// Overwrites the fields of an existing instance, so other references to destination see
        /// the new values.
        /// </summary>
        public static void CopyInto(this ProductMixDB source, ProductMixDB destination)
        {
            destination.productMixID = source.productMixID;
            destination.companyID = source.companyID;
            destination.description = source.description;
            destination.sortOrder = source.sortOrder;
            destination.cropID = source.cropID;
            destination.cropVarietyID = source.cropVarietyID;
            destination.dateChanged = source.dateChanged;
            destination.previousDateChanged = source.previousDateChanged;
        }

        /// <summary>
        /// Returns an empty list when company is null; otherwise returns all mixes with the
        /// company's ID, in query order.
        /// </summary>
        public static List<ProductMixDB> ProductMixes(UserDatabase userDatabase, Company company)
        {
            List<ProductMixDB> productMixList = new List<ProductMixDB>();

            DatabaseWrapper conn = userDatabase.getCon();

            if (company != null)
            {
                var sql = "SELECT ProductMixDB.* " +
                          "FROM ProductMixDB " +
                          "WHERE ProductMixDB.companyID=?";

                productMixList = conn.Query<ProductMixDB>(sql, company.CompanyID);
            }

            return productMixList;
        }

        /// <summary>
        /// Collects the distinct crop IDs, loads the company's mixes, and keeps only the mixes
        /// whose cropID is in that set. Example: crops with IDs A, A and B give the set {A, B}, and
        /// a mix for crop C is dropped. A null company or an empty crop list gives an empty result.
        /// </summary>
        public static List<ProductMixDB> ProductMixesForCrops(UserDatabase userDatabase, CompanyDB company, List<CropDB> crops)
        {
            List<ProductMixDB> productMixList = new List<ProductMixDB>();
            List<ProductMixDB> filteredProductMixList = new List<ProductMixDB>();
            List<string> ids = new List<string>();

            foreach (CropDB crop in crops) {
                if (!ids.Contains(crop.cropID)) {
                   ids.Add(crop.cropID);
                }                 
            }

            DatabaseWrapper conn = userDatabase.getCon();

            if (company != null)
            {
                var sql = "SELECT ProductMixDB.* " +
                          "FROM ProductMixDB " +
                          "WHERE ProductMixDB.companyID=?";

                productMixList = conn.Query<ProductMixDB>(sql, company.companyID);
            }

            foreach (ProductMixDB productMix in productMixList) {
                if (ids.Contains(productMix.cropID)) {
                    filteredProductMixList.Add(productMix);
                }
            }
            
            return filteredProductMixList;
        }

        /// <summary>
        /// Loads the products of a mix from the global database; a null mix gives an empty list.
        /// The query has no ORDER BY, so sortOrder does not decide the order.
        /// </summary>
        public static List<ProductMixProductDB> ProductMixProducts(this ProductMixDB productMixDB)
        {
            List<ProductMixProductDB> productMixProducts = new List<ProductMixProductDB>();

            DatabaseWrapper conn = Global.navigationState.userDatabase.getCon();

            if (productMixDB != null)
            {
                productMixProducts = conn.Query<ProductMixProductDB>("SELECT ProductMixProductDB.* FROM ProductMixProductDB WHERE ProductMixProductDB.productMixID=?", productMixDB.productMixID);
            }

            return productMixProducts;
        }

        /// <summary>
        /// Joins each product's HerbicideNameAndRate text with a comma and a space; a mix with no
        /// products gives an empty string.
        /// </summary>
        public static string ProductsString(this ProductMixDB productMixDB)
        {
            List<ProductMixProductDB> prods = productMixDB.ProductMixProducts();
            List<string> stringArray = new List<string>();
            foreach (ProductMixProductDB prod in prods) {
                stringArray.Add(prod.HerbicideNameAndRate());
            }
            return String.Join(", ", stringArray.ToArray());
        }
    }
}
