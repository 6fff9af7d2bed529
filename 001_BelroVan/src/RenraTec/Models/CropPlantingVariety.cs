/*
 * Adapts a CropPlantingVarietyDB record to ICropPlantingVariety. CropPlantingVarietyID,
 * CropVarietyName, Rate and RateUnit read and write the record directly.
 * CropAndVarietyPlantedString is produced by CropPlantingVarietyDB_Manager from the record.
 * ICropVariety loads a CropVarietyDB through CropVarietyDB_Manager and wraps it in a new
 * CropVariety that shares this instance's data context.
 */
using RenraTec;
using RenraTec.Models;
using System;
using System.Collections.Generic;
using System.Data;

namespace BelroVan.CoreModels
{
    public class CropPlantingVariety : ICropPlantingVariety
    {
        CRDataContext dataContext;

        private CropPlantingVarietyDB cropPlantingVarietyDB;

        public CropPlantingVariety(CRDataContext dc)
        {
            this.dataContext = dc;
            this.cropPlantingVarietyDB = new CropPlantingVarietyDB();
        }

        public CropPlantingVariety(CRDataContext dc, CropPlantingVarietyDB cvb)
        {
            this.dataContext = dc;
            this.cropPlantingVarietyDB = cvb;
        }

        /// <summary>
        /// Computed by the manager from the record on every read; nothing is cached in this class.
        /// </summary>
        public string CropAndVarietyPlantedString
        {
            get
            {
               return  CropPlantingVarietyDB_Manager.CropAndVarietyString(this.cropPlantingVarietyDB);
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public ICropPlanting ICropPlanting
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public Guid CropPlantingID
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The setter stores value.ToString() and the getter parses it back with new Guid, which
        /// throws if the stored string is null or malformed.
        /// </summary>
        public Guid CropPlantingVarietyID
        {
            get
            {
                return new Guid(cropPlantingVarietyDB.cropPlantingVarietyID);
            }

            set
            {
                this.cropPlantingVarietyDB.cropPlantingVarietyID = value.ToString();
            }
        }

        /// <summary>
        /// Builds a new CropVariety on each read. If the lookup returns null, that wrapper's ICrop
        /// falls back to a Crop over an empty CropDB instead of throwing.
        /// </summary>
        public ICropVariety ICropVariety
        {
            get
            {
                CropVarietyDB cvb = CropVarietyDB_Manager.getCropVariety(cropPlantingVarietyDB.cropPlantingVarietyID);
                return new CropVariety(this.dataContext, cvb);
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public string CropVarietyDescription
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public Guid CropVarietyID
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public string CropVarietyName
        {
            get
            {
                return cropPlantingVarietyDB.cropVarietyName;
            }

            set
            {
                cropPlantingVarietyDB.cropVarietyName = value;
            }
        }

        /// <summary>
        /// Rate and RateUnit are stored separately with no conversion, so the number has meaning
        /// only together with its unit string.
        /// </summary>
        public double Rate
        {
            get
            {
                return cropPlantingVarietyDB.rate;
            }

            set
            {
                cropPlantingVarietyDB.rate = value;
            }
        }

        public string RateUnit
        {
            get
            {
                return cropPlantingVarietyDB.rateUnit;
            }

            set
            {
                cropPlantingVarietyDB.rateUnit = value;
            }
        }

        public void Delete()
        {
            throw new NotImplementedException();
        }

        public void Delete(Boolean AddRevision)
        {
            throw new NotImplementedException();
        }

        public List<ICropPlantingYield> ICropPlantingYields()
        {
            throw new NotImplementedException();
        }

        public bool Load(Guid CropPlantingVarietyIDToLoad)
        {
            throw new NotImplementedException();
        }

        public void LoadFromDataRow(DataRow dr1)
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
