/*
 * Wraps one FertilityPlanDB record as an IFertilityPlan. Scalar properties read and write the
 * record's fields directly, with GUID keys stored as strings. The related farm, blends and crop
 * plantings are fetched through static manager classes on every access and wrapped in new model
 * objects that share this plan's CRDataContext. Property setters change only the wrapped
 * FertilityPlanDB instance in memory.
 */
using System;
using System.Collections.Generic;
using RenraTec.Models;
using Newtonsoft.Json;


namespace BelroVan.CoreModels
{
    public class FertilityPlan : IFertilityPlan
    {
        /// <summary>
        /// Passed unchanged to every model object this plan creates, so all related objects share
        /// one context.
        /// </summary>
        private CRDataContext dataContext;
        /// <summary>
        /// The backing record: every scalar property reads and writes its fields, and its keys
        /// drive the lookups of related records.
        /// </summary>
        private FertilityPlanDB fertilityPlanDB;

        /// <summary>
        /// Wraps an existing record, such as one returned by
        /// FertilityPlanDB_Manager.getFertilityPlan.
        /// </summary>
        public FertilityPlan(CRDataContext DataContext, FertilityPlanDB fertilityPlan)
        {
            dataContext = DataContext;
            fertilityPlanDB = fertilityPlan;
        }
        /// <summary>
        /// Starts from a newly constructed FertilityPlanDB instead of an existing record.
        /// </summary>
        public FertilityPlan(CRDataContext DataContext)
        {
            dataContext = DataContext;
            fertilityPlanDB = new FertilityPlanDB();
        }
        public int CropYear
        {
            get
            {
                return fertilityPlanDB.cropYear;
            }
            set
            {
                fertilityPlanDB.cropYear = value;
            }
        }
        public DateTime DateCreated
        {
            get
            {
                return fertilityPlanDB.dateCreated;
            }
            set
            {
                fertilityPlanDB.dateCreated = value;
            }
        }
        public string Description
        {
            get
            {
                return fertilityPlanDB.description;
            }
            set
            {
                fertilityPlanDB.description = value;
            }
        }

        /// <summary>
        /// Each read runs a fresh lookup by farmID in Global.navigationState.userDatabase, which is
        /// shared global state, and returns a new Farm. Two reads therefore give different
        /// instances, each reflecting that database at the time of the read.
        /// </summary>
        public IFarm IFarm
        {
            get
            {
                FarmDB farmDB = FarmDB_Manager.getFarm(fertilityPlanDB.farmID, Global.navigationState.userDatabase);
                
                return new Farm(dataContext, farmDB);
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public Guid FarmContactID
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
        public Guid FarmID
        {
            get
            {
                // new Guid(string) throws if farmID is null or not a GUID. The setter stores
                // value.ToString() in the hyphenated form, which parses back to the same Guid.
                return new Guid(fertilityPlanDB.farmID);
            }
            set
            {
                fertilityPlanDB.farmID = value.ToString();
            }
        }
        public Guid FertilityPlanID
        {
            get
            {
                return new Guid(fertilityPlanDB.fertilityPlanID);
            }
            set
            {
                fertilityPlanDB.fertilityPlanID = value.ToString();
            }
        }
        public string FertilityPlanTitle
        {
            get
            {
                return fertilityPlanDB.fertilityPlanTitle;
            }
            set
            {
                fertilityPlanDB.fertilityPlanTitle = value;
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
        /// Queries blends by this plan's fertilityPlanID string and wraps each row in a
        /// FertilityPlanBlend that shares dataContext. The list is rebuilt on every call and keeps
        /// the manager's order.
        /// </summary>
        public List<IFertilityPlanBlend> IFertilityPlanBlends()
        {
            List<FertilityPlanBlendDB> _fertilityplanblends = FertilityPlanBlendDB_Manager.FertilityPlanBlends(fertilityPlanDB.fertilityPlanID);
            List<IFertilityPlanBlend> result = new List<IFertilityPlanBlend>();

            foreach (FertilityPlanBlendDB data in _fertilityplanblends)
            {
                FertilityPlanBlend _fertilityPlanBlend = new FertilityPlanBlend(dataContext, data);

                result.Add(_fertilityPlanBlend);
            }

            return result;
        }

        public IFertilityPlanCropPlanting IFertilityPlanCropPlanting(ICropPlanting cropPlanting)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Unlike the blend lookup, this passes the whole plan to the manager rather than the raw
        /// ID. Each returned row becomes a FertilityPlanCropPlanting with the same dataContext.
        /// </summary>
        public List<IFertilityPlanCropPlanting> IFertilityPlanCropPlantings()
        {
            List<IFertilityPlanCropPlanting> ret = new List<IFertilityPlanCropPlanting>();
            List<FertilityPlanCropPlantingDB> fpcDB = FertilityPlanDB_Manager.FertilityPlanCropPlantings(this);

            foreach (FertilityPlanCropPlantingDB data in fpcDB)
            {
                FertilityPlanCropPlanting _fertilityPlanCropPlanting = new FertilityPlanCropPlanting(dataContext, data);
                ret.Add(_fertilityPlanCropPlanting);
            }

            return ret;
        }

        public void IFixFertilityPlanCropPlantingBlends()
        {
            
        }

        public bool Load(Guid FertilityPlanIDToLoad)
        {
            throw new NotImplementedException();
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
