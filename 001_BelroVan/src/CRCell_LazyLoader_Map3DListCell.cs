/*
 * Fills one row of a 3D map list from a map id. The map's field supplies Title and the land
 * location, and the map's crop planting supplies the crops and the crop year. Value1 shows the
 * date the map was created.
 */
using System;
using System.ComponentModel.Design;
using System.Globalization;

namespace BelroVan
{
    public class CRCell_LazyLoader_Map3DListCell : CRCell_LazyLoader
    {

        private String _Map3DID = "";

        public CRCell_LazyLoader_Map3DListCell(String Map3DID)
        {

            _Map3DID = Map3DID;

        }
        public override void Reload()
        {

            if (Loaded == false)
            {

                // The field and crop planting are both resolved from this single map record.
                Map3DDB map3DDB = Map3DDB_Manager.getMap3D(_Map3DID);

                FieldDB fieldDB = Map3DDB_Manager.getField(map3DDB);

                CropPlantingDB cropPlantingDB = Map3DDB_Manager.getCropPlanting(map3DDB);

                Title = fieldDB.fieldName;
                // dateCreatedTicks becomes a DateTime with unspecified kind, and it is formatted
                // without any conversion to local time.
                Value1 = ObvaTraDateTime.toObvaTraDateString(new DateTime(map3DDB.dateCreatedTicks));
                Value2 = fieldDB.landLocation;
                Value3 = CropPlantingDB_Manager.CropsAndVarietiesPlantedString(cropPlantingDB);
                // The crop year uses invariant digits, so it reads the same in every culture.
                Value4 = "Crop Year: " + cropPlantingDB.cropYear.ToString(CultureInfo.InvariantCulture);

                Loaded = true;

            }

        }

    }
}
