/*
 * Fills one row of a weed observation list from an observation id. Title is the field name,
 * followed by the observation date, land location, crops and crop year. Each value is first built
 * in a local variable that starts as "Error", and a trace step is advanced between lookups. A
 * failure therefore logs where it stopped and shows Error in the values not yet built.
 */
using System;
using System.Globalization;

namespace BelroVan
{
    public class CRCell_LazyLoader_WeedObservationListCell : CRCell_LazyLoader
    {

        private String _WeedObservationID = "";

        public CRCell_LazyLoader_WeedObservationListCell(String WeedObservationID)
        {

            _WeedObservationID = WeedObservationID;

        }
        
        public override void Reload()
        {

            if (Loaded == false)
            {

                // These locals are copied into the cell after the try block, so each one is either
                // its built text or "Error".
                String t = "Error";
                String v1 = "Error";
                String v2 = "Error";
                String v3 = "Error";
                String v4 = "Error";
                // traceStep is written into the log line, which places a failure between two
                // numbered steps.
                int traceStep = 0;

                try
                {
                    traceStep = 1;
                    WeedObservationDB weedObservationDB = WeedObservationDB_Manager.getWeedObservation(_WeedObservationID);

                    traceStep = 2;
                    FieldDB fieldDB = WeedObservationDB_Manager.getField(weedObservationDB);

                    traceStep = 3;
                    CropPlantingDB cropPlantingDB2 = WeedObservationDB_Manager.getCropPlanting(weedObservationDB);

                    traceStep = 4;
                    t = fieldDB.fieldName;

                    traceStep = 5;
                    // observationDate is converted to local time before formatting, unlike the
                    // tick-based dates in the other observation rows.
                    v1 = ObvaTraDateTime.toObvaTraDateString(weedObservationDB.observationDate.ToLocalTime());

                    traceStep = 6;
                    v2 = fieldDB.landLocation;

                    traceStep = 7;
                    v3 = CropPlantingDB_Manager.CropsAndVarietiesPlantedString(cropPlantingDB2);

                    traceStep = 8;
                    v4 = "Crop Year: " + cropPlantingDB2.cropYear.ToString(CultureInfo.InvariantCulture);

                    traceStep = 9;
                }
                catch (Exception ex)
                {
                    // The log line holds the observation id, the trace step and the exception
                    // text.
                    Global.Logger?.LogError("Error8890434 at WeedObservationID=" + _WeedObservationID.ToString() + " trace=" + traceStep.ToString() + " :" + ex.ToString());
                }

                // Values are copied whether or not the try block finished. For example, a failure
                // at step 5 shows the field name as Title and Error in all four values.
                Title = t;
                Value1 = v1;
                Value2 = v2;
                Value3 = v3;
                Value4 = v4;

                // Loaded is set even after a failure, so the lookups are not repeated on the next
                // Reload.
                Loaded = true;
            }

        }

    }
}
