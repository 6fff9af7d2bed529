/*
 * Fills one row of a VR zone observation list from an observation id. The observation's field
 * gives Title and the land location, and its crop planting gives the crops and the crop year.
 * Value1 is the observation date, built from stored ticks.
 */
using System;
using System.Globalization;

namespace BelroVan
{
    public class CRCell_LazyLoader_VRZoneObservationListCell : CRCell_LazyLoader
    {

        private String _VRZoneObservationID = "";

        public CRCell_LazyLoader_VRZoneObservationListCell(String VRZoneObservationID)
        {

            _VRZoneObservationID = VRZoneObservationID;

        }
        public override void Reload()
        {

            if (Loaded == false)
            {

                // The field and crop planting are both resolved from this single observation
                // record.
                VRZoneObservationDB vRZoneObservationDB = VRZoneObservationDB_Manager.getVRZoneObservation(_VRZoneObservationID);

                FieldDB fieldDB = VRZoneObservationDB_Manager.getField(vRZoneObservationDB);

                CropPlantingDB cropPlantingDB = VRZoneObservationDB_Manager.getCropPlanting(vRZoneObservationDB);

                Title = fieldDB.fieldName;
                // observationDateTicks becomes a DateTime with unspecified kind and is formatted
                // without converting to local time.
                Value1 = ObvaTraDateTime.toObvaTraDateString(new DateTime(vRZoneObservationDB.observationDateTicks));
                Value2 = fieldDB.landLocation;
                Value3 = CropPlantingDB_Manager.CropsAndVarietiesPlantedString(cropPlantingDB);
                Value4 = "Crop Year: " + cropPlantingDB.cropYear.ToString(CultureInfo.InvariantCulture);

                // Set only after all five values are assigned. An exception above leaves the cell
                // unloaded.
                Loaded = true;

            }

        }
    }
}
