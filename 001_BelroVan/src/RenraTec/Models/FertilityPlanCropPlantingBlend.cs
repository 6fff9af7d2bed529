/*
 * Wraps one FertilityPlanCropPlantingBlendDB record, an application of either a blend or a single
 * fertilizer at a rate. Units, period, sort order and total quantity map straight onto the record,
 * and GUID keys are stored as strings and parsed on each read. The IBlend and IFertilizer
 * properties fetch and wrap the related record on every access. fpcpb_npks_lbsPerAcre ties these
 * together: it picks the blend or the fertilizer by whether BlendID is set and hands the product
 * and Rate to the matching manager.
 */
using System;
using RenraTec.Models;
using Newtonsoft.Json;

namespace BelroVan.CoreModels
{
    public class FertilityPlanCropPlantingBlend : IFertilityPlanCropPlantingBlend
    {
        /// <summary>
        /// Shared with the Blend and Fertilizer objects created below.
        /// </summary>
        private CRDataContext dataContext;
        /// <summary>
        /// Backing record; the setters change only this in-memory instance.
        /// </summary>
        private FertilityPlanCropPlantingBlendDB fertilityPlanCropPlantingBlendDB;

        public FertilityPlanCropPlantingBlend(CRDataContext dc)
        {
            dataContext = dc;
            fertilityPlanCropPlantingBlendDB = new FertilityPlanCropPlantingBlendDB();
        }

        public FertilityPlanCropPlantingBlend(CRDataContext dc, FertilityPlanCropPlantingBlendDB data)
        {
            dataContext = dc;
            fertilityPlanCropPlantingBlendDB = data;
        }
        public string ApplicationPeriod
        {
            get
            {
                return fertilityPlanCropPlantingBlendDB.applicationPeriod;
            }
            set
            {
                fertilityPlanCropPlantingBlendDB.applicationPeriod = value;
            }
        }

        public IBlend IBlend
        {
            get
            {
                // Fetches by blendID on each read, so callers that need the blend several times
                // should keep the returned Blend.
                BlendDB blendDB = BlendDB_Manager.getBlend(fertilityPlanCropPlantingBlendDB.blendID);
                
                return new Blend(dataContext, blendDB);
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        public Guid BlendID
        {
            get
            {
                // Throws if blendID is null or not a GUID. Rows that use a fertilizer must still
                // hold a parseable GUID here, or fpcpb_npks_lbsPerAcre throws before choosing a
                // branch.
                return new Guid(fertilityPlanCropPlantingBlendDB.blendID);
            }
            set
            {
                fertilityPlanCropPlantingBlendDB.blendID = value.ToString();
            }
        }
        public Guid FertilityPlanCropPlantingBlendID
        {
            get
            {
                return new Guid(fertilityPlanCropPlantingBlendDB.fertilityPlanCropPlantingBlendID);
            }
            set
            {
                fertilityPlanCropPlantingBlendDB.fertilityPlanCropPlantingBlendID = value.ToString();
            }
        }
        public Guid FertilityPlanCropPlantingID
        {
            get
            {
                return new Guid(fertilityPlanCropPlantingBlendDB.fertilityPlanCropPlantingID);
            }
            set
            {
                fertilityPlanCropPlantingBlendDB.fertilityPlanCropPlantingID = value.ToString();
            }
        }

        public IFertilizer IFertilizer
        {
            get
            {
                // Unlike IBlend, this lookup goes through
                // FertilityPlanCropPlantingBlendDB_Manager, which receives this object along with
                // fertilizerID. The record is wrapped in a Fertilizer, whose constructor copies
                // the N, P, K and S values into its npks.
                FertilizerDB fertilizerDB = FertilityPlanCropPlantingBlendDB_Manager.GetFertilizer(this,fertilityPlanCropPlantingBlendDB.fertilizerID);
                
                return new Fertilizer(dataContext, fertilizerDB);
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        public Guid FertilizerID
        {
            get
            {
                return new Guid(fertilityPlanCropPlantingBlendDB.fertilizerID);
            }
            set
            {
                fertilityPlanCropPlantingBlendDB.fertilizerID = value.ToString();
            }
        }
        /// <summary>
        /// The multiplier handed to the managers in fpcpb_npks_lbsPerAcre; its unit is held
        /// separately in RateUnit.
        /// </summary>
        public double Rate
        {
            get
            {
                return fertilityPlanCropPlantingBlendDB.rate;
            }
            set
            {
                fertilityPlanCropPlantingBlendDB.rate = value;
            }
        }
        public string RateUnit
        {
            get
            {
                return fertilityPlanCropPlantingBlendDB.rateUnit;
            }
            set
            {
                fertilityPlanCropPlantingBlendDB.rateUnit = value;
            }
        }
        public long SortOrder
        {
            get
            {
                return fertilityPlanCropPlantingBlendDB.sortOrder;
            }
            set
            {
                fertilityPlanCropPlantingBlendDB.sortOrder = value;
            }
        }
        public double TotalQuantityOfProduct
        {
            get
            {
                return fertilityPlanCropPlantingBlendDB.totalQuantityOfProduct;
            }
            set
            {
                fertilityPlanCropPlantingBlendDB.totalQuantityOfProduct = value;
            }
        }
        public string TotalQuantityUnit
        {
            get
            {
                return fertilityPlanCropPlantingBlendDB.totalQuantityUnit;
            }
            set
            {
                fertilityPlanCropPlantingBlendDB.totalQuantityUnit = value;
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

        public bool Load(Guid FertilityPlanCropPlantingBlendIDToLoad)
        {
            throw new NotImplementedException();
        }

        public bool LoadFromDataRow(System.Data.DataRow dr1)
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

        /// <summary>
        /// Uses the blend when BlendID differs from Guid.Empty, passing IBlend and Rate to
        /// BlendDB_Manager; otherwise it fetches IFertilizer and uses FertilizerDB_Manager. Each
        /// branch triggers a lookup through its navigation property. BlendID is parsed first, so a
        /// null or malformed blendID throws before either branch runs.
        /// </summary>
        public NPKS_lbsPerAcre fpcpb_npks_lbsPerAcre()
        {
            if (this.BlendID != Guid.Empty) { return BlendDB_Manager.NPKS_lbsPerAcre_AtRate(this.IBlend,this.Rate,""); }
            
            return FertilizerDB_Manager.NPKS_lbsPerAcre_AtRate(this.IFertilizer,this.Rate);
        }
    }
}
