/*
 * Holds a Map3DDB record together with its field and crop planting varieties. Original keeps a
 * snapshot that Map3DObject_Manager compares against to detect edits.
 */
using System.Collections.Generic;

namespace BelroVan
{
    public class Map3DObject
    {

        public Map3DDB map3DDB;
        public FieldDB fieldDB;

        public List<CropPlantingVarietyDB> cropPlantingVarietyList;

        public Map3DObject Original;

        #region Constructors

        /// <summary>
        /// Starts with empty, non-null members so that Clone and comparison code can read them
        /// before any loading.
        /// </summary>
        public Map3DObject()
        {
            map3DDB = new Map3DDB();
            fieldDB = new FieldDB();
            cropPlantingVarietyList = new List<CropPlantingVarietyDB>();
        }
        #endregion

    }
}
