/*
 * Holds an observation record being edited, together with its field and crop-planting varieties,
 * and keeps a snapshot in Original so that ChangesExist can report whether the record was edited.
 * LoadFromPlantStandObservationDB fills the object and takes the snapshot: before the record is
 * attached for a new observation, and after it for an existing one. RecalculateAverages turns each
 * of the five zones' comma-separated count strings into a per-zone density. It then sets
 * plantStandAvg, either as a plain mean or weighted by zone acreage from the field's variable-rate
 * defaults. Only the observation record takes part in change detection.
 */
namespace BelroVan
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using RenraTec.Helper;

    /// <summary>
    /// The constructor fills every member except Original with an empty instance, so code that
    /// reads them right after construction finds no nulls.
    /// </summary>
    public class PlantStandObservationObject
    {
        public PlantStandObservationDB plantStandObservationDB;
        public FieldDB fieldDB;
        public List<CropPlantingVarietyDB> cropPlantingVarietyList;

        /// <summary>
        /// Snapshot taken by LoadFromPlantStandObservationDB. It stays null until then, and while
        /// it is null ChangesExist reports no changes.
        /// </summary>
        public PlantStandObservationObject Original;

        public PlantStandObservationObject()
        {
            plantStandObservationDB = new PlantStandObservationDB();
            fieldDB = new FieldDB();
            cropPlantingVarietyList = new List<CropPlantingVarietyDB>();
        }
    }

    public static class PlantStandObservationObject_Manager
    {
        /// <summary>
        /// Attaches the record and reloads the variety list from its crop planting. For a new
        /// observation (isAdd true) the snapshot is taken first, from the blank state, so any
        /// values already in the passed record count as changes. For an existing observation the
        /// snapshot is taken last, so the object starts unchanged, and fieldDB is loaded from the
        /// crop planting only in this case.
        /// </summary>
        public static void LoadFromPlantStandObservationDB(this PlantStandObservationObject plantStandObservationObject, PlantStandObservationDB plantStandObservationDB, bool isAdd)
        {
            if (isAdd)
            {
                plantStandObservationObject.Original = plantStandObservationObject.Clone();
            }
            plantStandObservationObject.plantStandObservationDB = plantStandObservationDB;

            CropPlantingDB cropPlantingDB = CropPlantingDB_Manager.getCropPlanting(plantStandObservationDB.cropPlantingID);
            
            // The list is reset first, so a list from an earlier load never survives when the crop
            // planting lookup returns null.
            plantStandObservationObject.cropPlantingVarietyList = new List<CropPlantingVarietyDB>();
            if (cropPlantingDB != null)
            {
                plantStandObservationObject.cropPlantingVarietyList = CropPlantingDB_Manager.CropPlantingVarieties(cropPlantingDB);
            }

            if (!isAdd)
            {
                plantStandObservationObject.Original = plantStandObservationObject.Clone();

                plantStandObservationObject.fieldDB = CropPlantingDB_Manager.Field(cropPlantingDB);
            }
        }

        /// <summary>
        /// Returns false when no snapshot exists; otherwise returns the negation of DataUnchanged.
        /// </summary>
        public static bool ChangesExist(this PlantStandObservationObject plantStandObservationObject)
        {
            bool changed = false;

            if (plantStandObservationObject.Original != null)
            {
                changed = !DataUnchanged(plantStandObservationObject, plantStandObservationObject.Original);
            }

            return changed;
        }

        /// <summary>
        /// Only the two observation records are compared, through DataIsTheSameAs. Edits to fieldDB
        /// or to the variety list are not detected.
        /// </summary>
        public static bool DataUnchanged(PlantStandObservationObject plantStandObservationObject, PlantStandObservationObject origPlantStandObservationObject)
        {
            PlantStandObservationDB origPlantStandObservationDB = origPlantStandObservationObject.plantStandObservationDB;

            PlantStandObservationDB plantStandObservationDB = plantStandObservationObject.plantStandObservationDB;

            if (!origPlantStandObservationDB.DataIsTheSameAs(plantStandObservationDB)) { return false; }

            return true;
        }

        /// <summary>
        /// Deep-copies the record through its own Clone and shallow-clones each variety into the
        /// new list. fieldDB is left as the constructor's empty FieldDB, and Original stays null.
        /// </summary>
        public static PlantStandObservationObject Clone(this PlantStandObservationObject source)
        {
            PlantStandObservationObject destination = new PlantStandObservationObject();

            destination.plantStandObservationDB = source.plantStandObservationDB.Clone();


            foreach (CropPlantingVarietyDB cropPlantingVariety in source.cropPlantingVarietyList)
            {
                CropPlantingVarietyDB copyCropPlantingVariety = cropPlantingVariety.ShallowClone();

                destination.cropPlantingVarietyList.Add(copyCropPlantingVariety);
            }

            return destination;
        }

        // Recalculates the average count of each zone from its plant stand counts, then the field average.
        //  - Row spacing defaults to 12 inches and count length to 24 inches.
        public static void RecalculateAverages(this PlantStandObservationObject plantStandObservationObject)
        {
            // Row spacing is expected as a number, one space, then a unit, for example "30
            // inches". Any other word count keeps the defaults. A number that fails to parse
            // becomes 0 through TryParse, which later makes every zone calculation return 0.
            string rowSpacingAndUnit = plantStandObservationObject.plantStandObservationDB.rowSpacing;
            double rowSpacingValue = 12.0;
            string rowSpacingUnit = "inches";
            string[] words = rowSpacingAndUnit.Split(' ');
            if (words.Length == 2)
            {
                double.TryParse(words[0], NumberStyles.Any, CultureInfo.InvariantCulture, out rowSpacingValue);
                rowSpacingUnit = words[1];
            }

            // Count length uses the same format and fallback; for example, "24 inches" gives 24
            // and "inches".
            string countLengthAndUnit = plantStandObservationObject.plantStandObservationDB.plantStandCountLength;
            double countLengthValue = 24.0;
            string countLengthUnit = "inches";
            words = countLengthAndUnit.Split(' ');
            if (words.Length == 2)
            {
                double.TryParse(words[0], NumberStyles.Any, CultureInfo.InvariantCulture, out countLengthValue);
                countLengthUnit = words[1];
            }


            // Zones are handled one at a time by number. The two switches map that number to the
            // matching count string and zone value fields.
            for (int zone = 1; zone <= 5; zone++)
            {
                string plantStandCountsZone = "";

                switch (zone)
                {
                    case 1:
                        plantStandCountsZone = plantStandObservationObject.plantStandObservationDB.plantStandCountsZone1;
                        break;
                    case 2:
                        plantStandCountsZone = plantStandObservationObject.plantStandObservationDB.plantStandCountsZone2;
                        break;
                    case 3:
                        plantStandCountsZone = plantStandObservationObject.plantStandObservationDB.plantStandCountsZone3;
                        break;
                    case 4:
                        plantStandCountsZone = plantStandObservationObject.plantStandObservationDB.plantStandCountsZone4;
                        break;
                    case 5:
                        plantStandCountsZone = plantStandObservationObject.plantStandObservationDB.plantStandCountsZone5;
                        break;
                }

                // A zone with an empty count string keeps its stored value, and that stored value
                // still enters the field average below.
                if (plantStandCountsZone != "")
                {
                    // Example: counts "10, 12, 14" with a 24-inch count length and 30-inch row
                    // spacing give an average of 12, and 12 × 144 / (24 × 30) = 2.4.
                    double calculatedValue = RecalculatePlantStandZoneAvg(countLengthValue, countLengthUnit, rowSpacingValue, rowSpacingUnit, plantStandCountsZone);

                    switch (zone)
                    {
                        case 1:
                            if (plantStandObservationObject.plantStandObservationDB.plantStandZone1 != calculatedValue)
                            {
                                plantStandObservationObject.plantStandObservationDB.plantStandZone1 = calculatedValue;
                            }
                            break;
                        case 2:
                            if (plantStandObservationObject.plantStandObservationDB.plantStandZone2 != calculatedValue)
                            {
                                plantStandObservationObject.plantStandObservationDB.plantStandZone2 = calculatedValue;
                            }
                            break;
                        case 3:
                            if (plantStandObservationObject.plantStandObservationDB.plantStandZone3 != calculatedValue)
                            {
                                plantStandObservationObject.plantStandObservationDB.plantStandZone3 = calculatedValue;
                            }
                            break;
                        case 4:
                            if (plantStandObservationObject.plantStandObservationDB.plantStandZone4 != calculatedValue)
                            {
                                plantStandObservationObject.plantStandObservationDB.plantStandZone4 = calculatedValue;
                            }
                            break;
                        case 5:
                            if (plantStandObservationObject.plantStandObservationDB.plantStandZone5 != calculatedValue)
                            {
                                plantStandObservationObject.plantStandObservationDB.plantStandZone5 = calculatedValue;
                            }
                            break;
                    }
                }
            }

            // Runs after all five zones are updated, because the field average reads the stored
            // zone values. The changed flag it returns is ignored here.
            plantStandObservationObject.CalculateFieldAverage();
        }


        // Calculate the average count of a zone.
        //
        //  Expects plantCountsZone to be in format where values are comma separated... "0.10529, 0.1075, 0.07166, 0.06375, 0.08834"
        private static double RecalculatePlantStandZoneAvg(double countLength, string countLengthUnit, double rowSpacing, string rowSpacingUnit, string plantStandCountsZone) 
        {
            // Returns 0 unless both lengths are nonzero, both units are exactly "inches", and the
            // counts pass the list-of-numbers check.
            double calculatedValue = 0;

            if ((countLength != 0) &&
                (countLengthUnit == "inches") &&
                (rowSpacing != 0) &&
                (rowSpacingUnit == "inches") &&
                (InputValidationHelper.IsListOfNumbers(plantStandCountsZone)) &&
                (plantStandCountsZone != ""))
            {
                // Each comma-separated entry is parsed with NumberStyles.Any, which accepts the
                // space after each comma. Entries that fail to parse are left out of both the sum
                // and the count.
                string[] stringArray = plantStandCountsZone.Split(',');

                double sumOfValues = 0;
                double countOfValues = 0;
                foreach (string s in stringArray) 
                {
                    double value = 0;

                    if (double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                    {
                        sumOfValues = sumOfValues + value;
                        countOfValues = countOfValues + 1;
                    }
                }
                double avgOfValues = sumOfValues / countOfValues;

                // Do not recalculate if the avgOfValues is 0...
                if (avgOfValues != 0)
                {
                    // The average count over one count length of row is divided by the area that
                    // length covers (length × spacing, in square inches) and multiplied by 144
                    // square inches per square foot, giving a count per square foot. Example: an
                    // average of 6 over 24 inches at 12-inch spacing is 6 × 144 / 288 = 3.
                    calculatedValue = (avgOfValues * 144) / (countLength * rowSpacing);
                }
            }

            return calculatedValue;
        }

        /// <summary>
        /// Sets plantStandAvg and returns whether its stored value changed.
        /// </summary>
        private static bool CalculateFieldAverage(this PlantStandObservationObject plantStandObservationObject)
        {
            bool changed = false;

            double avg = 0;
            double psCountZone1 = plantStandObservationObject.plantStandObservationDB.plantStandZone1;
            double psCountZone2 = plantStandObservationObject.plantStandObservationDB.plantStandZone2;
            double psCountZone3 = plantStandObservationObject.plantStandObservationDB.plantStandZone3;
            double psCountZone4 = plantStandObservationObject.plantStandObservationDB.plantStandZone4;
            double psCountZone5 = plantStandObservationObject.plantStandObservationDB.plantStandZone5;

            // Plain mean of the five zone values, used unless acreage weighting applies below; for
            // example, zones 2, 3, 4, 5 and 6 give 4.
            avg = (psCountZone1 + psCountZone2 + psCountZone3 + psCountZone4 + psCountZone5) / 5;

            FieldDB fieldDB = plantStandObservationObject.plantStandObservationDB.getField();

            if (fieldDB != null)
            {
                FieldVRDefaultsDB fieldVRDefaultsDB = FieldVRDefaultsDB_Manager.getFieldVRDefault(fieldDB.fieldID);
                if (fieldVRDefaultsDB != null)
                {
                    IVariableRatePrescription_Data prescription_Data = fieldVRDefaultsDB.GetPrescriptionData();
                    // Weighting applies only to the V1 prescription data type; any other type
                    // keeps the plain mean.
                    if (prescription_Data is VariableRatePrescription_Data_V1)
                    {
                        VariableRatePrescription_Data_V1 variableRatePrescription_Data_V1 = (VariableRatePrescription_Data_V1)prescription_Data;

                        double zone1Acres;
                        double zone2Acres;
                        double zone3Acres;
                        double zone4Acres;
                        double zone5Acres;
                        double totalAcres;

                        // Each zone's acreage is the sum of two consecutive ZoneAcres entries, so
                        // ZoneAcres must hold at least ten values.
                        zone1Acres = variableRatePrescription_Data_V1.ZoneAcres[0] + variableRatePrescription_Data_V1.ZoneAcres[1];
                        zone2Acres = variableRatePrescription_Data_V1.ZoneAcres[2] + variableRatePrescription_Data_V1.ZoneAcres[3];
                        zone3Acres = variableRatePrescription_Data_V1.ZoneAcres[4] + variableRatePrescription_Data_V1.ZoneAcres[5];
                        zone4Acres = variableRatePrescription_Data_V1.ZoneAcres[6] + variableRatePrescription_Data_V1.ZoneAcres[7];
                        zone5Acres = variableRatePrescription_Data_V1.ZoneAcres[8] + variableRatePrescription_Data_V1.ZoneAcres[9];
                        totalAcres = zone1Acres + zone2Acres + zone3Acres + zone4Acres + zone5Acres;

                        // If any zone has zero acres, the plain mean stands. Example: zone values
                        // 2, 3, 4, 5 and 6 with 10, 10, 10, 10 and 60 acres give (20 + 30 + 40 +
                        // 50 + 360) / 100 = 5, instead of the plain mean of 4.
                        if ((zone1Acres != 0) && (zone2Acres != 0) && (zone3Acres != 0) && (zone4Acres != 0) && (zone5Acres != 0) && (totalAcres != 0))
                        {
                            avg = ((psCountZone1 * zone1Acres) + (psCountZone2 * zone2Acres) + (psCountZone3 * zone3Acres) + (psCountZone4 * zone4Acres) + (psCountZone5 * zone5Acres)) / totalAcres;
                        }
                    }
                }
            }

            // Uses an exact comparison, so the flag is true only when the stored average actually
            // changes.
            if (plantStandObservationObject.plantStandObservationDB.plantStandAvg != avg)
            {
                plantStandObservationObject.plantStandObservationDB.plantStandAvg = avg;

                changed = true;
            }

            return changed;
        }

    }
}
