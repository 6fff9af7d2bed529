/*
 * Adapts a CropPlantingDB record to ICropPlanting. Acres, AcresLinkedToField, Active,
 * CropPlantingID, FieldID and PlantingDescription map straight onto the record, with the two IDs
 * converted between Guid and string. Related objects are built on demand. IField looks up the
 * field record by the stored fieldID and wraps it in a new Field. IVarieties wraps each variety
 * record from CropPlantingDB_Manager in a CropPlantingVariety. Nothing is cached, so each read of
 * IField or call to IVarieties calls the managers again and returns new wrapper objects.
 */
using RenraTec;
using RenraTec.Models;
using System;
using System.Collections.Generic;

namespace BelroVan.CoreModels
{
    public class CropPlanting : ICropPlanting
    {
        CRDataContext dataContext;

        private CropPlantingDB cropPlantingDB;

        /// <summary>
        /// Starts from a new CropPlantingDB. The ID getters parse the stored strings, so those IDs
        /// need valid values before they are read.
        /// </summary>
        public CropPlanting(CRDataContext dc)
        {
            this.dataContext = dc;
            this.cropPlantingDB = new CropPlantingDB();
        }

        /// <summary>
        /// dc is not read here; it is passed on to the Field and CropPlantingVariety wrappers that
        /// IField and IVarieties create.
        /// </summary>
        public CropPlanting(CRDataContext dc, CropPlantingDB cpDB)
        {
            this.dataContext = dc;
            this.cropPlantingDB = cpDB;
        }
        /// <summary>
        /// Acres is a plain stored value. Nothing in this class recomputes it from the field when
        /// AcresLinkedToField is true.
        /// </summary>
        public double Acres
        {
            get
            {
                return cropPlantingDB.acres;
            }

            set
            {
                cropPlantingDB.acres = value;
            }
        }

        public bool AcresLinkedToField
        {
            get
            {
                return cropPlantingDB.acresLinkedToField;
            }

            set
            {
                cropPlantingDB.acresLinkedToField = value;
            }
        }

        public bool Active
        {
            get
            {
                return cropPlantingDB.active;
            }

            set
            {
                cropPlantingDB.active = value;
            }
        }

        public Guid CropPlantingID
        {
            get
            {
                // Parsed from the stored string on every read. A null or malformed ID string
                // throws here.
                return new Guid(cropPlantingDB.cropPlantingID);
            }

            set
            {
                cropPlantingDB.cropPlantingID = value.ToString();
            }
        }

        public string CropToEast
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

        public string CropToNorth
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

        public string CropToSouth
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

        public string CropToWest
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

        public int CropYear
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
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public Guid FieldID
        {
            get
            {
                // Same Guid and string round trip as CropPlantingID. IField passes the raw stored
                // string to the manager without parsing it.
                return new Guid(cropPlantingDB.fieldID);
            }

            set
            {
                cropPlantingDB.fieldID = value.ToString();
            }
        }

        public Guid FieldRegionID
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

        public short HarvestPercentComplete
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

        public string PlantingDescription
        {
            get
            {
                return cropPlantingDB.plantingDescription;
            }

            set
            {
                cropPlantingDB.plantingDescription = value;
            }
        }

        public short SeedingPercentComplete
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

        public IFarm IFarm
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

        public IField IField
        {
            get
            {
                // Looks the field up by the raw string ID each time the property is read, then
                // wraps the result with this planting's data context.
                FieldDB dB = FieldDB_Manager.getField (cropPlantingDB.fieldID);

                return new Field (this.dataContext, dB);
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public int CompareTo(ICropPlanting cropPlanting2)
        {
            throw new NotImplementedException();
        }

        public ICropPlantingHydrology CropPlantingHydrology()
        {
            throw new NotImplementedException();
        }

        public string CropsAndVarietiesPlantedString()
        {
            // Delegates entirely to CropPlantingDB_Manager, passing the wrapped record itself.
            return CropPlantingDB_Manager.CropsAndVarietiesPlantedString(this.cropPlantingDB);
        }

        public bool Delete()
        {
            throw new NotImplementedException();
        }

        public List<ICropPlantingYield> ICropPlantingYields(bool includeCropPlantingVarietyYields)
        {
            throw new NotImplementedException();
        }

        public double IEstimatedAcresGPS()
        {
            throw new NotImplementedException();
        }

        public List<IFertilityPlanCropPlanting> IFertilityPlanCropPlantings()
        {
            throw new NotImplementedException();
        }

        public List<IFieldWorkOrder> IFieldWorkOrdersWithHarvesting()
        {
            throw new NotImplementedException();
        }

        public List<IFieldWorkOrder> IFieldWorkOrdersWithSeeding()
        {
            throw new NotImplementedException();
        }

        public List<IFieldWorkOrder> IFieldWorkOrdersWithSpray()
        {
            throw new NotImplementedException();
        }

        public List<IVariableRatePrescriptionExport> IVariableRatePrescriptionExports()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The returned list keeps the manager's order. An empty manager list gives an empty list,
        /// while a null one throws at the foreach.
        /// </summary>
        public List<ICropPlantingVariety> IVarieties()
        {

            List<CropPlantingVarietyDB> cropPlantingVarietyDBs = CropPlantingDB_Manager.CropPlantingVarieties(this.cropPlantingDB);

            List<ICropPlantingVariety> retList = new List<ICropPlantingVariety>();

            foreach (CropPlantingVarietyDB DBs in cropPlantingVarietyDBs)
            {

                // Each wrapper gets this planting's data context, and passes it on again when its
                // ICropVariety builds a CropVariety.
                CropPlantingVariety cpv = new CropPlantingVariety(this.dataContext, DBs);
                retList.Add(cpv);

            }


            return retList;
        }

        public bool Save()
        {
            throw new NotImplementedException();
        }

    }
}
