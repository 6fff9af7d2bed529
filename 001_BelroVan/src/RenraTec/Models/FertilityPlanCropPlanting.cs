/*
 * Wraps one FertilityPlanCropPlantingDB record, which pairs a fertility plan ID with a crop
 * planting ID. The ID and SortOrder properties map straight onto the record's fields, with GUIDs
 * kept as strings. The navigation members fetch the planting, the owning plan and this record's
 * blends through static managers on every access, wrapping each result in a new model object that
 * shares the same CRDataContext.
 */
using System;
using System.Collections.Generic;
using RenraTec.Models;

namespace BelroVan.CoreModels
{
    public class FertilityPlanCropPlanting : IFertilityPlanCropPlanting
    {
        /// <summary>
        /// Backing record whose string keys feed every lookup below.
        /// </summary>
        private FertilityPlanCropPlantingDB fertilityPlanCropPlantingDB;
        /// <summary>
        /// Handed on to each related model object created here.
        /// </summary>
        private CRDataContext dataContext;

        public FertilityPlanCropPlanting(CRDataContext _dataContext)
        {
            dataContext = _dataContext;
            fertilityPlanCropPlantingDB = new FertilityPlanCropPlantingDB();
        }

        public FertilityPlanCropPlanting(CRDataContext _dataContext, FertilityPlanCropPlantingDB fpDB)
        {
            dataContext = _dataContext;
            fertilityPlanCropPlantingDB = fpDB;
        }

        /// <summary>
        /// Looks the planting up by cropPlantingID on each read and returns a new CropPlanting
        /// every time, so callers that need it repeatedly should keep the result rather than
        /// re-read the property.
        /// </summary>
        public ICropPlanting ICropPlanting
        {
            get
            {
                CropPlantingDB cropPlantingDB = CropPlantingDB_Manager.getCropPlanting(fertilityPlanCropPlantingDB.cropPlantingID);
                
                return new CropPlanting(dataContext, cropPlantingDB);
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
                // Throws if cropPlantingID is null or not a GUID string; the setter writes the
                // hyphenated form that this getter parses back.
                return new Guid(fertilityPlanCropPlantingDB.cropPlantingID);
            }
            set
            {
                fertilityPlanCropPlantingDB.cropPlantingID = value.ToString();
            }
        }

        /// <summary>
        /// Resolves the owning plan from fertilityPlanID. Listing that plan's crop plantings
        /// creates new instances of this class rather than returning this one.
        /// </summary>
        public IFertilityPlan IFertilityPlan
        {
            get
            {
                FertilityPlanDB fpdb = FertilityPlanDB_Manager.getFertilityPlan(fertilityPlanCropPlantingDB.fertilityPlanID);

                return new FertilityPlan(dataContext, fpdb);
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        public Guid FertilityPlanCropPlantingID
        {
            get
            {
                return new Guid(fertilityPlanCropPlantingDB.fertilityPlanCropPlantingID);
            }
            set
            {
                fertilityPlanCropPlantingDB.fertilityPlanCropPlantingID = value.ToString();
            }
        }
        public Guid FertilityPlanID
        {
            get
            {
                return new Guid(fertilityPlanCropPlantingDB.fertilityPlanID);
            }
            set
            {
                fertilityPlanCropPlantingDB.fertilityPlanID = value.ToString();
            }
        }
        /// <summary>
        /// Kept as a long to match the record's field; nothing here reorders lists by it.
        /// </summary>
        public long SortOrder
        {
            get
            {
                return fertilityPlanCropPlantingDB.sortOrder;
            }
            set
            {
                fertilityPlanCropPlantingDB.sortOrder = value;
            }
        }

        public bool Delete()
        {
            throw new NotImplementedException();
        }

        public bool Delete(bool AddRevision)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Passes this whole object to the manager and wraps each FertilityPlanCropPlantingBlendDB
        /// row it returns in a FertilityPlanCropPlantingBlend with the shared dataContext. The list
        /// is rebuilt on each call, in the manager's order.
        /// </summary>
        public List<IFertilityPlanCropPlantingBlend> IFertilityPlanCropPlantingBlends()
        {
            List<IFertilityPlanCropPlantingBlend> retFromdb = new List<IFertilityPlanCropPlantingBlend>();
            List<FertilityPlanCropPlantingBlendDB> items = FertilityPlanCropPlantingDB_Manager.FertilityPlanCropPlantingBlends(this);

            foreach (FertilityPlanCropPlantingBlendDB fpcpbDB in items)
            {
                FertilityPlanCropPlantingBlend _fpcpb = new FertilityPlanCropPlantingBlend(dataContext, fpcpbDB);
                retFromdb.Add(_fpcpb);
            }

            return retFromdb;
        }

        public bool Load(Guid FertilityPlanCropPlantingIDToLoad)
        {
            throw new NotImplementedException();
        }

        public bool LoadFromDataRow(System.Data.DataRow dr1)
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

        public bool Save()
        {
            throw new NotImplementedException();
        }
    }
}
