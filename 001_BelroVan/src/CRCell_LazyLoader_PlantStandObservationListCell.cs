/*
 * Fills one row of a plant stand observation list through a chain of guards. An invalid id, or a
 * missing observation, field or crop planting, each writes an ERROR message into Title, logs it
 * through NLog, marks the cell loaded and stops. Only when every lookup succeeds does the row show
 * the field name, observation date, land location, crops and crop year.
 */
using System;
using System.Globalization;

namespace BelroVan
{
    public class CRCell_LazyLoader_PlantStandObservationListCell : CRCell_LazyLoader
    {

        private String _PlantStandObservationID = "";

        public CRCell_LazyLoader_PlantStandObservationListCell(String PlantStandObservationID)
        {

            _PlantStandObservationID = PlantStandObservationID;

        }
        public override void Reload()
        {

            if (Loaded == false)
            {

                // A null id, or the string form of the empty Guid, is rejected before any database
                // lookup.
                if (_PlantStandObservationID == null || _PlantStandObservationID == Guid.Empty.ToString())
                {
                    Title = "ERROR: _PlantStandObservationID is INVALID";
                    NLog.LogManager.GetCurrentClassLogger().Error("PlantStandReloadError " + Title);
                    // Every error exit sets Loaded, so a failed row is not looked up again on the
                    // next Reload.
                    Loaded = true;
                    return;
                }

                PlantStandObservationDB plantStandObservationDB = PlantStandObservationDB_Manager.getPlantStandObservation(_PlantStandObservationID, Global.navigationState.userDatabase);

                if (plantStandObservationDB == null)
                {
                    Title = "ERROR: plantStandObservationDB is null.";
                    NLog.LogManager.GetCurrentClassLogger().Error("PlantStandReloadError " + Title + ".");
                    Loaded = true;
                    return;
                }

                // The field and crop planting are both resolved from the observation record just
                // loaded.
                FieldDB fieldDB = PlantStandObservationDB_Manager.getField(plantStandObservationDB);

                if (fieldDB == null)
                {
                    Title = "ERROR: fieldDB Value is null";
                    NLog.LogManager.GetCurrentClassLogger().Error("PlantStandReloadError " + Title + ". Plant stand observation id " + _PlantStandObservationID);
                    Loaded = true;
                    return;
                }

                CropPlantingDB cropPlantingDB = PlantStandObservationDB_Manager.getCropPlanting(plantStandObservationDB);

                // A missing crop planting still fills in the date and land location, because both
                // come from records already loaded. Value3 and Value4 are left as they were.
                if (cropPlantingDB == null)
                {
                    Title = "ERROR: cropPlantingDB could not be loaded. Value is null";
                    Value1 = ObvaTraDateTime.toObvaTraDateString(new DateTime(plantStandObservationDB.observationDateTicks));
                    Value2 = fieldDB.landLocation;
                    NLog.LogManager.GetCurrentClassLogger().Error("PlantStandReloadError " + Title + ". Plant stand observation id " + _PlantStandObservationID + ". field db " + fieldDB.fieldID);
                    Loaded = true;
                    return;
                }

                Title = fieldDB.fieldName;
                // observationDateTicks becomes a DateTime with unspecified kind and is formatted
                // without converting to local time.
                Value1 = ObvaTraDateTime.toObvaTraDateString(new DateTime(plantStandObservationDB.observationDateTicks));
                Value2 = fieldDB.landLocation;
                Value3 = CropPlantingDB_Manager.CropsAndVarietiesPlantedString(cropPlantingDB);
                Value4 = "Crop Year: " + cropPlantingDB.cropYear.ToString(CultureInfo.InvariantCulture);

                Loaded = true;

            }

        }

    }
}
