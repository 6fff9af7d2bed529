/*
 * Wraps one FertilizerDB product record as an IFertilizer. Most properties map straight onto the
 * record's fields, FertilizerID is parsed from its stored string, and LbsPerImperialGallon is
 * derived from GallonsUSPerTonne. The nutrient percentages are copied into a separate NPKS_Percent
 * when a record is wrapped. The price methods query FertilizerDB_Manager for this product and wrap
 * each ProductPriceDB row in a ProductPrice that shares the same CRDataContext.
 */
using System;
using System.Collections.Generic;
using RenraTec.Models;

namespace BelroVan.CoreModels
{
    public class Fertilizer : IFertilizer
    {
        private CRDataContext dataContext;
        private FertilizerDB fertilizerDB;
        /// <summary>
        /// Held apart from fertilizerDB. Only the two-argument constructor fills it from the
        /// record, so after the one-argument constructor it keeps whatever a new NPKS_Percent
        /// holds, and assigning npks never writes back to the record.
        /// </summary>
        private global::RenraTec.Models.NPKS_Percent _npks = new global::RenraTec.Models.NPKS_Percent();

        public Fertilizer(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
            fertilizerDB = new FertilizerDB();
        }

        public Fertilizer(CRDataContext dataContext, FertilizerDB fertDB)
        {
            this.dataContext = dataContext;
            fertilizerDB = fertDB;

            // fertDB is dereferenced here, so a null fertDB throws during construction rather than
            // on a later property access.
            _npks.N = fertDB.n;
            _npks.P = fertDB.p;
            _npks.K = fertDB.k;
            _npks.S = fertDB.s;
        }
        public string ColDescLine1
        {
            get
            {
                return fertilizerDB.colDescLine1;
            }
            set
            {
                fertilizerDB.colDescLine1 = value;
            }
        }
        public string ColDescLine2
        {
            get
            {
                return fertilizerDB.colDescLine2;
            }
            set
            {
                fertilizerDB.colDescLine2 = value;
            }
        }
        public string DefaultUnits
        {
            get
            {
                return fertilizerDB.defaultUnits;
            }
            set
            {
                fertilizerDB.defaultUnits = value;
            }
        }
        public string Description
        {
            get
            {
                return fertilizerDB.description;
            }
            set
            {
                fertilizerDB.description = value;
            }
        }
        public Guid FertilizerID
        {
            get
            {
                // Guid.Parse throws on a null or malformed fertilizerID; the setter stores the
                // hyphenated form, which parses back unchanged.
                return Guid.Parse(fertilizerDB.fertilizerID);
            }
            set
            {
                fertilizerDB.fertilizerID = value.ToString();
            }
        }
        public string FertilizerName
        {
            get
            {
                return fertilizerDB.fertilizerName;
            }
            set
            {
                fertilizerDB.fertilizerName = value;
            }
        }
        public double GallonsUSPerTonne
        {
            get
            {
                return fertilizerDB.gallonsUSPerTonne;
            }
            set
            {
                fertilizerDB.gallonsUSPerTonne = value;
            }
        }
        /// <summary>
        /// Read-only and computed on each read. With GallonsUSPerTonne at 200: 1/200 = 0.005, times
        /// 2204.62 gives 11.0231, and dividing by 0.8327 gives about 13.24. A GallonsUSPerTonne of
        /// 0 gives positive infinity, because double division by zero does not throw.
        /// </summary>
        public double LbsPerImperialGallon
        {
            get
            {
                return (1 / this.GallonsUSPerTonne) * 2204.62 / 0.8327;
            }
        }
        public bool Liquid
        {
            get
            {
                return fertilizerDB.liquid;
            }
            set
            {
                fertilizerDB.liquid = value;
            }
        }
        public global::RenraTec.Models.NPKS_Percent npks
        {
            get
            {
                return _npks;
            }
            set
            {
                _npks = value;
            }
        }
        public bool Obsolete
        {
            get
            {
                return fertilizerDB.obsolete;
            }
            set
            {
                fertilizerDB.obsolete = value;
            }
        }
        public string Packaging
        {
            get
            {
                return fertilizerDB.packaging;
            }
            set
            {
                fertilizerDB.packaging = value;
            }
        }
        public string VRShortName
        {
            get
            {
                return fertilizerDB.vrShortName;
            }
            set
            {
                fertilizerDB.vrShortName = value;
            }
        }

        public void Delete()
        {
            throw new NotImplementedException();
        }

        public void Delete(bool AddRevision)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Takes a farm object but passes only its FarmID, as a string, to the manager; a null farm
        /// throws. A new list is built per call.
        /// </summary>
        public List<IProductPrice> IGetDefaultPrices(IFarm farm)
        {
            List<IProductPrice> ret = new List<IProductPrice>();

            List<ProductPriceDB> items = FertilizerDB_Manager.GetDefaultPrices(this, farm.FarmID.ToString());

            foreach (ProductPriceDB data in items)
            {
                ProductPrice _productprice = new ProductPrice(dataContext, data);
                ret.Add(_productprice);
            }

            return ret;
        }

        /// <summary>
        /// Wraps rows the same way as IGetDefaultPrices, but the farm is given as a Guid and passed
        /// to the manager unchanged; which rows come back depends on FertilizerDB_Manager.
        /// </summary>
        public List<IProductPrice> IGetPricesForFarm(Guid FarmID)
        {
            List<ProductPriceDB> items = FertilizerDB_Manager.GetPricesForFarm(this, FarmID);
            List<IProductPrice> result = new List<IProductPrice>();

            foreach (ProductPriceDB data in items)
            {
                ProductPrice _productPrice = new ProductPrice(dataContext, data);

                result.Add(_productPrice);
            }

            return result;
        }

        public bool Reload()
        {
            throw new NotImplementedException();
        }

        public Guid RowID()
        {
            throw new NotImplementedException();
        }

        public void Save()
        {
            throw new NotImplementedException();
        }
    }
}
