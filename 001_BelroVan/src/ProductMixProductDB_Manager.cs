/*
 * Saves, deletes, compares and copies the product entries of a product mix, and formats a
 * product's name together with its rate. Save and Delete follow the same steps as for product mix
 * records: stamp the date, write, then queue for upload. Save writes only when DataIsTheSameAs
 * finds a difference. ProductMixProductDB_Comparer reuses that comparison so that collections and
 * LINQ set operations match entries by content rather than by reference.
 */
namespace BelroVan
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Globalization;

    public class ProductMixProductDB_Comparer : IEqualityComparer<ProductMixProductDB>
    {
        /// <summary>
        /// Two entries are equal when every field DataIsTheSameAs checks matches, including
        /// productMixProductID, so copies of one entry saved under different IDs are not equal.
        /// </summary>
        public bool Equals(ProductMixProductDB item1, ProductMixProductDB item2)
        {
            return ProductMixProductDB_Manager.DataIsTheSameAs(item1, item2);      
        }

        /// <summary>
        /// The hash is built from a subset of the fields that Equals compares, so items Equals
        /// treats as equal always hash alike. Items that differ only in the other fields share a
        /// hash and are told apart by Equals.
        /// </summary>
        public int GetHashCode(ProductMixProductDB od)
        {
            return (od.herbicideID + od.rate.ToString() + od.rateType + od.sortOrder.ToString() + od.hoursRainfast).GetHashCode();
        }
    }

    public static class ProductMixProductDB_Manager
    {
        #region Save/Delete ProductMixProductDB methods...

        /// <summary>
        /// Stamps and updates every row with this entry's ID, queues an upload with the delete flag
        /// set, then deletes the rows. It always returns true.
        /// </summary>
        public static bool Delete(this ProductMixProductDB productMixProductDB)
        {
            UserDatabase dbconn = Global.navigationState.userDatabase;

            DatabaseWrapper conn = dbconn.getCon();

            var productMixProducts = conn.Query<ProductMixProductDB>("select * from ProductMixProductDB where productMixProductID=?", productMixProductDB.productMixProductID);
            foreach (ProductMixProductDB prodMixProd in productMixProducts)
            {
                prodMixProd.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                conn.Update(prodMixProd);

                dbconn.addUploadString(ProductMixProductDB_Sync.toJsonObject(prodMixProd, true), prodMixProd.productMixProductID, typeof(ProductMixProductDB).ToString());
            }

            var sql = "delete from ProductMixProductDB where productMixProductID=?";
            conn.Query<ProductMixProductDB>(sql, productMixProductDB.productMixProductID);

            return true;
        }

        /// <summary>
        /// Inserts a new entry or updates a changed one. It returns true only when a write was made
        /// and an upload entry was queued; an unchanged entry returns false.
        /// </summary>
        public static bool Save(this ProductMixProductDB productMixProductDB)
        {
            bool saved = false;

            UserDatabase dbconn = Global.navigationState.userDatabase;

            DatabaseWrapper conn = dbconn.getCon();
            ProductMixProductDB origProductMixProd = null;
            var productMixProducts = conn.Query<ProductMixProductDB>("select * from ProductMixProductDB where productMixProductID=?", productMixProductDB.productMixProductID);
            if ((productMixProducts != null) && (productMixProducts.Count > 0))
            {
                origProductMixProd = productMixProducts[0];
            }
            if (origProductMixProd != null)
            {

                // update existing record...
                if (!DataIsTheSameAs(productMixProductDB, origProductMixProd))
                {
                    // The stamp is set before the write, so the stored row and the queued JSON
                    // match.
                    productMixProductDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    conn.Update(productMixProductDB);

                    dbconn.addUploadString(ProductMixProductDB_Sync.toJsonObject(productMixProductDB, false), productMixProductDB.productMixProductID, typeof(ProductMixProductDB).ToString());
                    saved = true;
                }

            }
            else
            {
                // insert new record...
                productMixProductDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                conn.Insert(productMixProductDB);

                dbconn.addUploadString(ProductMixProductDB_Sync.toJsonObject(productMixProductDB, false), productMixProductDB.productMixProductID, typeof(ProductMixProductDB).ToString());
                saved = true;
            }


            return saved;
        }
        #endregion Save/Delete ProductMixProductDB methods...

        /// <summary>
        /// Checks ten fields and returns false at the first mismatch. The change dates are not
        /// compared, so stamping them in Save does not affect later comparisons.
        /// </summary>
        public static bool DataIsTheSameAs(this ProductMixProductDB product1, ProductMixProductDB product2)
        {
            if (product1.productMixProductID != product2.productMixProductID)
            {
                return false;
            }
            if (product1.herbicideID != product2.herbicideID)
            {
                return false;
            }
            if (product1.productMixID != product2.productMixID)
            {
                return false;
            }
            if (product1.herbicide != product2.herbicide)
            {
                return false;
            }
            if (product1.rate != product2.rate)
            {
                return false;
            }
            if (product1.rateType != product2.rateType)
            {
                return false;
            }
            if (product1.notes != product2.notes)
            {
                return false;
            }
            if (product1.sortOrder != product2.sortOrder)
            {
                return false;
            }
            if (product1.hoursRainfast != product2.hoursRainfast)
            {
                return false;
            }
            if (product1.herbicideGroup != product2.herbicideGroup)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates a new entry with every field copied, including the change dates. CopyInto does
        /// the same into an existing instance, so references held elsewhere see the update.
        /// </summary>
        public static ProductMixProductDB Clone(this ProductMixProductDB source)
        {
            ProductMixProductDB destination = new ProductMixProductDB();

            destination.productMixID = source.productMixID;
            destination.productMixProductID = source.productMixProductID;
            destination.herbicide = source.herbicide;
            destination.herbicideGroup = source.herbicideGroup;
            destination.herbicideID = source.herbicideID;
            destination.hoursRainfast = source.hoursRainfast;
            destination.notes = source.notes;
            destination.rate = source.rate;
            destination.rateType = source.rateType;
            destination.sortOrder = source.sortOrder;
            destination.dateChanged = source.dateChanged;
            destination.previousDateChanged = source.previousDateChanged;

            return destination;
        }

        public static void CopyInto(this ProductMixProductDB source, ProductMixProductDB destination)
        {
            destination.productMixID = source.productMixID;
            destination.productMixProductID = source.productMixProductID;
            destination.herbicide = source.herbicide;
            destination.herbicideGroup = source.herbicideGroup;
            destination.herbicideID = source.herbicideID;
            destination.hoursRainfast = source.hoursRainfast;
            destination.notes = source.notes;
            destination.rate = source.rate;
            destination.rateType = source.rateType;
            destination.sortOrder = source.sortOrder;
            destination.dateChanged = source.dateChanged;
            destination.previousDateChanged = source.previousDateChanged;
        }

        /// <summary>
        /// Uses the stored herbicide text unless herbicideID differs from Guid.Empty in string form
        /// and the lookup finds a record; in that case the looked-up name is used instead. The
        /// result reads name, " - ", rate, a space, then rate type. For example, rate 1.5 with rate
        /// type "L" gives "name - 1.5 L".
        /// </summary>
        public static string HerbicideNameAndRate(this ProductMixProductDB productMixProductDB)
        {
            string herbicideName = productMixProductDB.herbicide;
            if (productMixProductDB.herbicideID != Guid.Empty.ToString())
            {
                HerbicideDB herbicideDB = HerbicideDB_Manager.getHerbicide(productMixProductDB.herbicideID);
                if (herbicideDB != null)
                {
                    herbicideName = herbicideDB.name;
                }
            }

            return string.Format("{0} - {1} {2}", herbicideName, productMixProductDB.rate, productMixProductDB.rateType);
        }
    }
}
