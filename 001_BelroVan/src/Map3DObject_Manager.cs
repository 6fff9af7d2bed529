/*
 * Loads a Map3DObject from a Map3DDB record, snapshots it into Original, and compares the live
 * record with that snapshot to report unsaved edits. The snapshot comes from Clone, so later edits
 * to the live object do not reach it.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace BelroVan
{
    public static class Map3DObject_Manager
    {

        /// <summary>
        /// isAdd controls when the snapshot is taken. When it is true, the snapshot is taken before
        /// loading, so Original holds the earlier state and ChangesExist reports the loaded record
        /// as changed. When it is false, the snapshot is taken after loading, so ChangesExist
        /// starts out false, and only this path loads fieldDB.
        /// </summary>
        public static void LoadFromMap3DDB(this Map3DObject map3DObject, Map3DDB map3DDB, bool isAdd)
        {
            if (isAdd)
            {
                map3DObject.Original = map3DObject.Clone();
            }
            map3DObject.map3DDB = map3DDB;
            CropPlantingDB cropPlantingDB = CropPlantingDB_Manager.getCropPlanting(map3DDB.cropPlantingID);
            // Reset to an empty list first, so the object keeps a non-null list when the crop
            // planting is not found.
            map3DObject.cropPlantingVarietyList = new List<CropPlantingVarietyDB>();
            if (cropPlantingDB != null)
            {
                map3DObject.cropPlantingVarietyList = cropPlantingDB.CropPlantingVarieties();
            }
            if (!isAdd)
            {
                map3DObject.Original = map3DObject.Clone();
                map3DObject.fieldDB = cropPlantingDB.Field();
            }
        }

        /// <summary>
        /// Returns false when no snapshot exists. Only map3DDB is compared, so edits to the variety
        /// list or the field are not detected.
        /// </summary>
        public static bool ChangesExist(this Map3DObject plantStandObservationObject)
        {
            bool changesExist = false;
            if (plantStandObservationObject.Original != null)
            {
                changesExist = !DataUnchanged(plantStandObservationObject, plantStandObservationObject.Original);
            }
            return changesExist;
        }

        public static bool DataUnchanged(Map3DObject map3DObject, Map3DObject origMap3DObject)
        {
            var origMap3DDB = origMap3DObject.map3DDB;
            var map3DDB = map3DObject.map3DDB;
            if (!Map3DDB_Manager.DataIsTheSameAs(origMap3DDB, map3DDB))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// map3DDB is cloned and each variety is shallow-cloned. fieldDB and Original are not
        /// copied, so the clone keeps the new FieldDB from the constructor.
        /// </summary>
        public static Map3DObject Clone(this Map3DObject source)
        {
            Map3DObject dest = new Map3DObject();
            dest.map3DDB = source.map3DDB.Clone();
            foreach (CropPlantingVarietyDB origVariety in source.cropPlantingVarietyList)
            {
                CropPlantingVarietyDB newVariety = origVariety.ShallowClone();
                dest.cropPlantingVarietyList.Add(newVariety);
            }
            return dest;
        }

    }
}
