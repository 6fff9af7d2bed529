/*
 * Builds soil-water hydrology grids for a field and saves them, with KMZ copies, through a
 * file-sync adapter. ProcessGrid is the entry point. It checks the dates and save options and
 * picks the field's first crop planting for the season-end year. It then calls
 * ProcessRunCommandForNormalGrid either once for one depth layer, or four times (12, 24, 36 and 48
 * inches) to combine the layers into a total or a root-weighted grid. Each layer run loads the
 * zone map and validates its inputs. For dynamic grids it runs a per-zone evapotranspiration model
 * over hourly weather, can overlay temporal depressions and stream lines, and can derive a tracked
 * grid scaled to a measured soil moisture before smoothing. Most failures inside a layer run come
 * back as error entries in the result rather than as exceptions.
 */
using RenraTec.GIS.MultiKMZExport;
using RenraTec.GIS.SurferGrid;
using RenraTec.Helper;
using RenraTec.Models;
using RenraTec.Models.FileSync;
using RenraTec.Sync;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace RenraTec.WaterModel
{
	/// <summary>
	/// Holds no instance state apart from the parameterless GenerateSingleGrid. All the grid work
	/// is in static methods, which take every input as a parameter and share only the class logger,
	/// so concurrent calls do not share mutable data here.
	/// </summary>
	public class HydrologyMaps_Generator
    {
        /// <summary>
        /// One NLog logger shared by every static method of the class. Run summaries are written at
        /// Error level and per-zone model details at Trace level.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// GenerateSingleGrid
        /// </summary>
        /// <returns></returns>
        public HydrologyMaps_Generator_Result GenerateSingleGrid()
        {
            // Returns null in every case. Callers get no result object from this instance method,
            // and the static methods below do the grid generation.
            HydrologyMaps_Generator_Result ret = null;
            return ret;
		}

        /// <summary>
        /// Collects every problem it finds instead of stopping at the first one. It adds an Error
        /// entry to errorsAndWarnings for each problem and returns false if any check failed.
        /// Dynamic grids need more checks than static ones: non-zero starting moisture per zone, a
        /// location, and a crop planting with its hydrology values. The zone-limit check, the
        /// percentage-water date check and the zone map path check apply to every grid type. The
        /// caller must pass a cph that is not null whenever cropPlanting is not null, because cph
        /// is read without a null check.
        /// </summary>
        public static bool GenerateSingleGrid_CheckForAllRequiredInformation(List<HydrologyMaps_Error> errorsAndWarnings, HydrologyGridType selectedHydrologyGrid, IFieldHydrology fieldHydrology, ICropPlanting cropPlanting, ICropPlantingHydrology cph, DateTime farmingSeasonEndToUseInCalculation, string zoneMapPath, DateTime mmAvailableWaterLKGDT, double mmAvailableWaterLKG, HydrologyZoneDataPoints[] zoneDataPoints, string selectedHydrologyDepthInInches)
        {
            bool allInformationPresent = true;
            if (selectedHydrologyGrid.DynamicGrid)
            {
                // Indexes zones 0 to 9 directly, so zoneDataPoints must hold at least ten entries.
                // GetHydrologyZoneDataPoints always builds exactly ten. Only an exact zero fails
                // this test: a NaN starting moisture compares unequal to 0 and passes.
                for (int zone = 0; zone < 10; zone++)
                {
                    if (zoneDataPoints[zone].StartingMoistureFractionDouble == 0d)
                    {
                        string msg = "Error KH3nuzfBFYQf8xEw2Y: Zone " + (zone + 1).ToString() + " on " + selectedHydrologyDepthInInches + " layer has a zero starting moisture fraction. It should be typical that this starting moisture fraction is about 60% of the 'Total Available Water' of the static grid, or if you have last year's data, then you could use that, but it can't be zero and proably shouldn't be a low number. All 4 layers (12,24,36,48) need to have non-zero starting moistures. Remember to 'Save field values' before changing fields!";
                        logger.Error(msg);
                        allInformationPresent = false;
                        errorsAndWarnings.Add(new HydrologyMaps_Error(HydrologyMaps_Error_Type.Error, msg));
                    }
                }

                // Both coordinates must be exactly zero to fail. A field at latitude 0 with any
                // non-zero longitude passes.
                if (fieldHydrology.Lat == 0d && fieldHydrology.Lon == 0d)
                {
                    allInformationPresent = false;
                    errorsAndWarnings.Add(new HydrologyMaps_Error(HydrologyMaps_Error_Type.Error, "A Latitude and Longitude need to be defined for this field in the field properties. It is currently 0,0."));
                }

                if (cropPlanting != null)
                {
                    if (cph.CropSeedType == null)
                    {
                        allInformationPresent = false;
                        errorsAndWarnings.Add(new HydrologyMaps_Error(HydrologyMaps_Error_Type.Error, "A crop seed type must be defined for this field in the field properties."));
                    }

                    // The allowed window runs from midnight on 1 January to midnight at the start
                    // of 31 December of the season-end year. A seed date of 31 December with a
                    // time after 00:00 therefore compares greater than endOfYear and is rejected.
                    DateTime startOfYear = new DateTime(farmingSeasonEndToUseInCalculation.Year, 1, 1);
                    DateTime endOfYear = new DateTime(farmingSeasonEndToUseInCalculation.Year, 12, 31);
                    if (cph.CropSeedDate < startOfYear || cph.CropSeedDate > endOfYear)
                    {
                        allInformationPresent = false;
                        errorsAndWarnings.Add(new HydrologyMaps_Error(HydrologyMaps_Error_Type.Error, "A crop seed date in the selected farming year (" + farmingSeasonEndToUseInCalculation.Year.ToString() + ") must be defined for this field in the field properties."));
                    }

                    // The same pattern repeats for each crop-planting hydrology value below. NaN
                    // or any negative value is rejected, while zero is accepted. For example, Dei
                    // = 0 passes, but Dei = -0.1 or NaN adds an error.
                    if (double.IsNaN(cph.Dei) || cph.Dei < 0d)
                    {
                        errorsAndWarnings.Add(new HydrologyMaps_Error(HydrologyMaps_Error_Type.Error, "An initial 'De,i' (cumulative depth of evaporation) must be defined for this field in the field properties."));
                        allInformationPresent = false;
                    }

                    if (double.IsNaN(cph.EtcPM) || cph.EtcPM < 0d)
                    {
                        errorsAndWarnings.Add(new HydrologyMaps_Error(HydrologyMaps_Error_Type.Error, "An initial 'EtcPM' (evapotranspiration rate) must be defined for this field in the field properties."));
                        allInformationPresent = false;
                    }

                    if (double.IsNaN(cph.DS) || cph.DS < 0d)
                    {
                        errorsAndWarnings.Add(new HydrologyMaps_Error(HydrologyMaps_Error_Type.Error, "An initial 'DS' (change in soil storage) must be defined for this field in the field properties."));
                        allInformationPresent = false;
                    }

                    if (double.IsNaN(cph.CurrentSoilMoistureContent_Guess_fraction) || cph.CurrentSoilMoistureContent_Guess_fraction < 0d)
                    {
                        errorsAndWarnings.Add(new HydrologyMaps_Error(HydrologyMaps_Error_Type.Error, "An initial 'Current Soil Moisture Guess fraction' must be defined for this field in the field properties."));
                        allInformationPresent = false;
                    }

                    if (double.IsNaN(cph.ECe_Assumed_EC_of_soil_water_dS_per_m) || cph.ECe_Assumed_EC_of_soil_water_dS_per_m < 0d)
                    {
                        errorsAndWarnings.Add(new HydrologyMaps_Error(HydrologyMaps_Error_Type.Error, "An initial 'ECe (Assumed EC of soil water) in dS per m must be defined for this field in the field properties."));
                        allInformationPresent = false;
                    }

                    if (double.IsNaN(cph.ECe_Threshold_dS_per_m) || cph.ECe_Threshold_dS_per_m < 0d)
                    {
                        errorsAndWarnings.Add(new HydrologyMaps_Error(HydrologyMaps_Error_Type.Error, "An initial 'ECe (Threshold) in dS per m must be defined for this field in the field properties."));
                        allInformationPresent = false;
                    }

                    if (double.IsNaN(cph.Maximum_theoretical_yield_corresponding_to_Etc_bushels_per_acre) || cph.Maximum_theoretical_yield_corresponding_to_Etc_bushels_per_acre < 0d)
                    {
                        errorsAndWarnings.Add(new HydrologyMaps_Error(HydrologyMaps_Error_Type.Error, "An initial 'Max theoretical yield' in bushels per acre must be defined for this field in the field properties."));
                        allInformationPresent = false;
                    }
                }
                else
                {
                    // A dynamic grid cannot be modelled without a crop planting, so its absence
                    // fails validation here. This early rejection is what lets the model set-up
                    // loop later rely on cropPlanting being present.
                    errorsAndWarnings.Add(new HydrologyMaps_Error(HydrologyMaps_Error_Type.Error, "No Crop Planting Found"));
                    allInformationPresent = false;
                }
            }

            // This loop uses the array's real length rather than a fixed ten, and applies to
            // static and dynamic grids alike. Each zone decides its own limits in
            // CheckParametersForThisZoneAreWithinLimits. The out-of-range soil values that
            // GetHydrologyZoneDataPoints replaced with NaN are judged there.
            for (int zone = 0; zone < zoneDataPoints.Length; zone++)
            {
                if (!zoneDataPoints[zone].CheckParametersForThisZoneAreWithinLimits())
                {
                    errorsAndWarnings.Add(new HydrologyMaps_Error(HydrologyMaps_Error_Type.Error, "Zone " + (zone + 1).ToString() + "'s values are out of the ranges specified. Please re-check the values."));
                    allInformationPresent = false;
                }
            }

            if (selectedHydrologyGrid is HydrologyGridType_Static_PercentageAvailableWaterAtDay_Percentage)
            {
                // The percentage-available-water static grid needs a looked-up reading.
                // DateTime.MinValue for the date or an exact 0 for the millimetre value both count
                // as having no reading.
                if (mmAvailableWaterLKGDT == DateTime.MinValue || mmAvailableWaterLKG == 0d)
                {
                    errorsAndWarnings.Add(new HydrologyMaps_Error(HydrologyMaps_Error_Type.Error, "The date selected for the Percentage Available Water doesn't have a value to work with, so the grid cannot be made. Please choose another date."));
                    allInformationPresent = false;
                }
            }

            if (string.IsNullOrWhiteSpace(zoneMapPath))
            {
                errorsAndWarnings.Add(new HydrologyMaps_Error(HydrologyMaps_Error_Type.Error, "You need to load a Zone Map Grid first before you can run this process."));
                allInformationPresent = false;
            }

            return allInformationPresent;
        }

        /// <summary>
        /// Builds a relative path of the form WaterMaps\&lt;year&gt;\&lt;grid file
        /// name&gt;-&lt;suffix&gt;-&lt;date part&gt;[_&lt;hour&gt;].grd. Dynamic grids take the
        /// year, month and day from farmingSeasonEnd. Static grids take them from the current
        /// clock, although the special dated types always use the season end for the date part. If
        /// selectedHydrologyGrid is null, the result is just "WaterMaps\" and no exception is
        /// thrown.
        /// </summary>
        public static string CalculateHydrologyGridFileName(HydrologyGridType selectedHydrologyGrid, HydrologyFinalGridType finalGridType, DateTime farmingSeasonEnd, int farmingSeasonEndHour, string selectedHydrologyDepthInInches)
        {
            DateTime now = DateTime.Now;
            string fileName = "WaterMaps\\";
            if (selectedHydrologyGrid != null)
            {
                if (selectedHydrologyGrid.DynamicGrid)
                {
                    fileName += farmingSeasonEnd.Year.ToString();
                }
                else
                {
                    fileName += now.Year.ToString();
                }

                // Used only for the month abbreviation and day of the two water-content-at-date
                // types. Building it throws ArgumentOutOfRangeException when farmingSeasonEndHour
                // is outside 0 to 23.
                DateTime seasonEndWithHour = new DateTime(farmingSeasonEnd.Year, farmingSeasonEnd.Month, farmingSeasonEnd.Day, farmingSeasonEndHour, 0, 0);
                fileName += "\\";

                // Only an empty name triggers the exception. A null FileName differs from "" and
                // passes, and concatenating null appends nothing.
                if (selectedHydrologyGrid.FileName != "")
                {
                    fileName += selectedHydrologyGrid.FileName;
                }
                else
                {
                    throw new Exception("CROP RECORDS ERROR: Hydrology Grid type not defined to save the grid. The supplied grid was \"" + selectedHydrologyGrid.ToString() + "\"");
                }

                // The suffix identifies which layer or combination the file holds. A Normal grid
                // takes the first two characters of the depth label, so "24 Inches Depth" gives
                // "-24". A label shorter than two characters makes Substring throw. Total grids
                // get "-TG" and rooting-depth grids get "-RD".
                if (finalGridType == HydrologyFinalGridType.Normal)
                {
                    fileName += "-";
                    fileName += selectedHydrologyDepthInInches.Substring(0, 2);
                }
                else if (finalGridType == HydrologyFinalGridType.Total)
                {
                    fileName += "-";
                    fileName += "TG";
                }
                else if (finalGridType == HydrologyFinalGridType.RootingDepth)
                {
                    fileName += "-";
                    fileName += "RD";
                }
                else
                {
                    throw new Exception("All grid types to generate are false.");
                }

                // These two dynamic types put a month abbreviation in the name. With the season
                // end in July, on day 5 at hour 14, they append "-Jul_05_14.grd". At hour 0 they
                // append "-Jul_05.grd". MMM formatting follows the current culture, so the
                // abbreviation can change with the machine's locale.
                if (selectedHydrologyGrid is HydrologyGridType_Dynamic_Water_Content_at_date__percent || selectedHydrologyGrid is HydrologyGridType_Dynamic_Avail_Water_at_date__mm)
                {
                    fileName += "-";
                    fileName += seasonEndWithHour.ToString("MMM");
                    fileName += "_";
                    fileName += seasonEndWithHour.Day.ToString("00");
                    if (farmingSeasonEndHour != 0)
                    {
                        fileName += "_";
                        fileName += farmingSeasonEndHour.ToString("00");
                    }
                    fileName += ".grd";
                }
                else
                {
                    // Every other type uses a numeric month. A dynamic grid ending on day 5 of
                    // month 7 at hour 14 ends in "-07_05_14.grd". A static grid uses today's month
                    // and day instead, but still appends farmingSeasonEndHour when it is non-zero.
                    fileName += "-";
                    if (selectedHydrologyGrid.DynamicGrid)
                    {
                        fileName += farmingSeasonEnd.Month.ToString("00");
                    }
                    else
                    {
                        fileName += now.Month.ToString("00");
                    }
                    fileName += "_";
                    if (selectedHydrologyGrid.DynamicGrid)
                    {
                        fileName += farmingSeasonEnd.Day.ToString("00");
                    }
                    else
                    {
                        fileName += now.Day.ToString("00");
                    }
                    if (farmingSeasonEndHour != 0)
                    {
                        fileName += "_";
                        fileName += farmingSeasonEndHour.ToString("00");
                    }
                    fileName += ".grd";
                }
            }
            return fileName;
        }

        public static string CalculateHydrologyKMZFileNameFromGridFilePath(string gridFilePath)
        {
            // Derives the KMZ location from a grid path by swapping the extension and moving it
            // under MobileApp. For example, "WaterMaps\2021\X-12-07_05.grd" becomes
            // "MobileApp\WaterMaps\2021\X-12-07_05.kmz". Both Replace calls act on every
            // occurrence, not only the first one.
            return gridFilePath.Replace(".grd", ".kmz").Replace("WaterMaps\\", "MobileApp\\WaterMaps\\");
        }

        /// <summary>
        /// Maps the four exact depth labels to their inch values. Any other text, including a
        /// different case or extra spaces, returns 0. A 0 then makes GetHydrologyZoneDataPoints
        /// search for soil rows with a depth of 0 inches.
        /// </summary>
        public static int selectedInchDepth(string selectedHydrologyDepthInInches)
        {
            if (selectedHydrologyDepthInInches == "12 Inches Depth")
            {
                return 12;
            }
            if (selectedHydrologyDepthInInches == "24 Inches Depth")
            {
                return 24;
            }
            if (selectedHydrologyDepthInInches == "36 Inches Depth")
            {
                return 36;
            }
            if (selectedHydrologyDepthInInches == "48 Inches Depth")
            {
                return 48;
            }
            return 0;
        }

        /// <summary>
        /// Builds ten zone records, numbered 1 to 10, for one depth layer from the field's soil
        /// table. For each zone it takes the first row matching that zone and depth. It throws if
        /// any of the ten zones lacks a row for that depth. The cropPlantingHydrology parameter is
        /// not read here.
        /// </summary>
        private static HydrologyZoneDataPoints[] GetHydrologyZoneDataPoints(int depthInches, FieldSoilPropertiesTable fieldSoilPropertiesTable, ICropPlantingHydrology cropPlantingHydrology)
        {
            HydrologyZoneDataPoints[] zoneDataPoints = new HydrologyZoneDataPoints[10];
            for (int i = 0; i < zoneDataPoints.Length; i++)
            {
                FieldSoilPropertiesTable_Zone soilZone = fieldSoilPropertiesTable.Zones.FirstOrDefault(t => t.Zone == i + 1 && t.Depth_Inches == depthInches);
                if (soilZone == null)
                {
                    throw new Exception("Error 522FCLUDUbDhKqP786: There are no field soil texture properties for Zone " + (i + 1).ToString() + " with a layer depth of " + depthInches.ToString() + " inches. To fix this, fill in the soil texture data for all the layers (12,24,36,48 in depths).");
                }

                zoneDataPoints[i] = new HydrologyZoneDataPoints();
                // Each soil value outside its accepted range is replaced with NaN rather than
                // clamped. Sand and clay must be 2–96, organic matter 0–8, gravel 0–65 and
                // salinity 0–20. For example, sand 98 becomes NaN, while sand 2 is kept. The
                // density factor is the exception: a value outside 0.9–1.3, such as 1.5, falls
                // back to 1 instead of NaN.
                zoneDataPoints[i].Sand__percentage = soilZone.Sand_Percentage >= 2d && soilZone.Sand_Percentage <= 96d ? soilZone.Sand_Percentage : double.NaN;
                zoneDataPoints[i].Clay__percentage = soilZone.Clay_Percentage >= 2d && soilZone.Clay_Percentage <= 96d ? soilZone.Clay_Percentage : double.NaN;
                zoneDataPoints[i].OrganicMatter__percentage = soilZone.OrganicMatter_Percentage >= 0d && soilZone.OrganicMatter_Percentage <= 8d ? soilZone.OrganicMatter_Percentage : double.NaN;
                zoneDataPoints[i].Gravels__percentage = soilZone.Gravels_Percentage >= 0d && soilZone.Gravels_Percentage <= 65d ? soilZone.Gravels_Percentage : double.NaN;
                zoneDataPoints[i].DensityFactor__unitless = soilZone.DensityFactor_Unitless >= 0.9 && soilZone.DensityFactor_Unitless <= 1.3 ? soilZone.DensityFactor_Unitless : 1d;
                zoneDataPoints[i].Salinity__DsPerM = soilZone.Salinity_DsPerM >= 0d && soilZone.Salinity_DsPerM <= 20d ? soilZone.Salinity_DsPerM : double.NaN;
                zoneDataPoints[i].SoilClassification = soilZone.SoilClassification_String;
                // The soil table's millimetre starting moisture is copied unchanged into the field
                // named as a fraction. The dynamic model divides it by 300 later, when it sets
                // each zone's initial guess.
                zoneDataPoints[i].StartingMoistureFractionDouble = soilZone.StartingMoisture__mm;
            }
            return zoneDataPoints;
        }

        /// <summary>
        /// Produces one depth layer's grid and, for tracked dynamic grids, a second copy scaled to
        /// measured soil moisture. It returns (result, grid, trackedGrid). The two grids are null
        /// whenever the result is returned early or the run fails. The steps run in a fixed order:
        /// validate, locate synced inputs, load the zone map, build the per-zone model, generate
        /// the grid, overlay depressions and stream lines, set UTM, track, then smooth. Smoothing
        /// is last, so both returned grids come out smoothed the same way.
        /// </summary>
        public static (HydrologyMaps_Generator_Result, Grid, Grid) ProcessRunCommandForNormalGrid(WeatherDetails_Provider weatherDetailsProvider, IHydrologyMaps_Generator_ProgressUpdater progressUpdater, HydrologyGridType selectedHydrologyGrid, string selectedGridSmoothing, IField field, IFieldHydrology fieldHydrology, ICropPlanting cropPlanting, ICropPlantingHydrology cropPlantingHydrology, DateTime farmingSeasonEndToUseInCalculation, FileSyncTopicAdapter gkFieldTopicAdapter, string zoneMapPath, DateTime mmAvailableWaterLKGDT, double mmAvailableWaterLKG, double percentWaterUsedPerDay, int percentAvailableWaterZone, FieldSoilPropertiesTable fieldSoilPropertiesTable, string selectedHydrologyDepthInInches, DateTime farmingSeasonStart, DateTime farmingSeasonEnd, CancellationToken cancellationToken, string mmToFloodGridFilename, double soilMoisture__percentage)
        {
            string methodName = MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name;
            int inchDepth = selectedInchDepth(selectedHydrologyDepthInInches);
            // This call sits outside the try block. A missing soil row therefore throws out to the
            // caller instead of being turned into an error entry in the result.
            HydrologyZoneDataPoints[] zoneDataPoints = GetHydrologyZoneDataPoints(inchDepth, fieldSoilPropertiesTable, cropPlantingHydrology);
            HydrologyMaps_Generator_Result result = new HydrologyMaps_Generator_Result();
            Grid grid = null;
            Grid trackedGrid = null;
            try
            {
                progressUpdater?.ResetProgressBar();
                progressUpdater?.UpdateStatusMessage(string.Empty);

                // Records the inputs that drive the model in one log line per run, so a generated
                // grid can be matched to its settings. Only the model reads of the same values
                // change the output.
                string info = "";
                info = info + Hostname.Is() + ": Start Water Model generation";
                info = info + ", FieldID GUID: " + field.FieldID.ToString();
                info = info + ", CPH CropPlantingID: " + cropPlantingHydrology.CropPlantingID.ToString();
                info = info + ", CPH CropSeedDate: " + cropPlantingHydrology.CropSeedDate.ToString();
                info = info + ", CPH CropSeedType: " + cropPlantingHydrology.CropSeedType;
                info = info + ", CPH CurrentSoilMoistureContent_Guess_fraction: " + cropPlantingHydrology.CurrentSoilMoistureContent_Guess_fraction.ToString();
                info = info + ", CPH Dei: " + cropPlantingHydrology.Dei.ToString();
                info = info + ", CPH DS: " + cropPlantingHydrology.DS.ToString();
                info = info + ", CPH ECe_Assumed_EC_of_soil_water_dS_per_m: " + cropPlantingHydrology.ECe_Assumed_EC_of_soil_water_dS_per_m.ToString();
                info = info + ", CPH ECe_Threshold_dS_per_m: " + cropPlantingHydrology.ECe_Threshold_dS_per_m.ToString();
                info = info + ", CPH EtcPM: " + cropPlantingHydrology.EtcPM.ToString();
                info = info + ", CPH ETScalingFactor__unitless: " + cropPlantingHydrology.ETScalingFactor__unitless.ToString();
                info = info + ", CPH GridScalingFactor__unitless: " + cropPlantingHydrology.GridScalingFactor__unitless.ToString();
                info = info + ", CPH Maximum_theoretical_yield_corresponding_to_Etc_bushels_per_acre: " + cropPlantingHydrology.Maximum_theoretical_yield_corresponding_to_Etc_bushels_per_acre.ToString();
                info = info + ", CPH RootZoneDepthOnFirstDay_m: " + cropPlantingHydrology.RootZoneDepthOnFirstDay_m.ToString();
                info = info + ", CPH VMC: " + cropPlantingHydrology.VMC.ToString();
                info = info + ", Field Hydrology BulkDensity: " + fieldHydrology.BulkDensity.ToString();
                info = info + ", Field Hydrology FieldID: " + fieldHydrology.FieldID.ToString();
                info = info + ", Field Hydrology IrrigationMethod: " + fieldHydrology.IrrigationMethod;
                info = info + ", Field Hydrology Incorporate Temporal Depressions: " + fieldHydrology.IncorporateTemporalDepressions.ToString();
                info = info + ", Field Hydrology Temporal Depression Evaporation Factor: " + fieldHydrology.TemporalDepressionEvaporationFactor.ToString();
                info = info + ", Field Hydrology Temporal Depression Infiltration Factor: " + fieldHydrology.TemporalDepressionInfiltrationFactor.ToString();
                info = info + ", Field Hydrology Reintroduce StreamLines: " + fieldHydrology.ReintroduceStreamLines.ToString();
                info = info + ", Field Hydrology Reintroduce StreamLines Pixel Buffer: " + fieldHydrology.ReintroduceStreamLinesPixelBuffer.ToString();
                info = info + ", Field Hydrology Lat: " + fieldHydrology.Lat.ToString();
                info = info + ", Field Hydrology Lon: " + fieldHydrology.Lon.ToString();
                info = info + ", Field Hydrology PrimaryWeatherDataSource: " + fieldHydrology.PrimaryWeatherDataSource;
                info = info + ", Field Hydrology Ze: " + fieldHydrology.Ze.ToString();
                logger.Error(info);

                info = Hostname.Is() + string.Format(": Field Info: FieldName = {0}, FieldID = {1}", field.FieldName, field.FieldID);
                info = info + ", Land Location: " + field.LandLocation;
                logger.Error(info);

                // cropPlanting is dereferenced here, before validation runs. A null crop planting
                // therefore throws inside the try and comes back as a caught error result, not as
                // the "No Crop Planting Found" message.
                info = Hostname.Is() + ": Farm Info: FarmName = " + cropPlanting.IFarm.FarmName;
                info = info + ", Land Location: " + cropPlanting.IFarm.Location;
                logger.Error(info);

                // Validation runs after the zone data is built, because it checks that data's
                // starting moistures and limits. On failure, the collected errors are returned
                // with no grids.
                if (!GenerateSingleGrid_CheckForAllRequiredInformation(result.ErrorsAndWarnings, selectedHydrologyGrid, fieldHydrology, cropPlanting, cropPlantingHydrology, farmingSeasonEndToUseInCalculation, zoneMapPath, mmAvailableWaterLKGDT, mmAvailableWaterLKG, zoneDataPoints, selectedHydrologyDepthInInches))
                {
                    return (result, null, null);
                }

                progressUpdater?.UpdateStatusMessage("Running Water Model generation...");

                // Each synced map is requested together with its .gdw and .COL_TAB companion
                // files. Only the first read path, the one for the .grd, is used afterwards. A
                // null first entry means the file cannot be found locally or through sync, and the
                // run stops with an exception.
                List<string> zoneMapFiles = new List<string>();
                zoneMapFiles.Add(zoneMapPath);
                zoneMapFiles.Add(zoneMapPath.Replace(".grd", ".gdw"));
                zoneMapFiles.Add(zoneMapPath.Replace(".grd", ".COL_TAB"));
                FileReadPath zoneMapReadPath = gkFieldTopicAdapter.GetFileReadPaths(zoneMapFiles)[0];
                if (zoneMapReadPath == null)
                {
                    throw new Exception("Error ACQSzHJn54TA7R8eWmG2: Cannot locate the grid file for the zone map path(" + zoneMapFiles[0] + ").");
                }
                string zoneGridPath = zoneMapReadPath.FullPath;

                List<string> elevationFiles = new List<string>();
                string elevationPath = "MapsData\\Elevation.grd";
                elevationFiles.Add(elevationPath);
                elevationFiles.Add(elevationPath.Replace(".grd", ".gdw"));
                elevationFiles.Add(elevationPath.Replace(".grd", ".COL_TAB"));
                FileReadPath elevationReadPath = gkFieldTopicAdapter.GetFileReadPaths(elevationFiles)[0];
                // Elevation is looked up under two names. Elevation.grd is tried first and
                // Lidar.grd second, and the run throws only when neither resolves.
                if (elevationReadPath == null)
                {
                    elevationPath = "MapsData\\Lidar.grd";
                    elevationFiles = new List<string>();
                    elevationFiles.Add(elevationPath);
                    elevationFiles.Add(elevationPath.Replace(".grd", ".gdw"));
                    elevationFiles.Add(elevationPath.Replace(".grd", ".COL_TAB"));
                    elevationReadPath = gkFieldTopicAdapter.GetFileReadPaths(elevationFiles)[0];
                    if (elevationReadPath == null)
                    {
                        throw new Exception("Error 649E8cNGazHD5893EHCH: A workable MapsData\\Elevation.grd nor MapsData\\Lidar.grd has never been uploaded. This file is essential to run this program.");
                    }
                }

                // Both watershed grids must resolve at this point, even when neither temporal
                // depressions nor stream lines are requested. If either one is missing, every run
                // throws here.
                List<string> rainToFloodFiles = new List<string>();
                string rainToFloodPath = "MapsData\\LMFWatershed\\LMF-mm_of_Rain_To_Flood.grd";
                rainToFloodFiles.Add(rainToFloodPath);
                rainToFloodFiles.Add(rainToFloodPath.Replace(".grd", ".gdw"));
                rainToFloodFiles.Add(rainToFloodPath.Replace(".grd", ".COL_TAB"));
                FileReadPath rainToFloodReadPath = gkFieldTopicAdapter.GetFileReadPaths(rainToFloodFiles)[0];
                if (rainToFloodReadPath == null)
                {
                    throw new Exception("Error w4V6C33H283f3n93Xb: A workable MapsData\\LMFWatershed\\LMF-mm_of_Rain_To_Flood.grd has never been uploaded. This file must be synced because LandMapR is a windows-only program, and this is running on linux.");
                }
                string syncedRainToFloodPath = rainToFloodReadPath.FullPath;

                List<string> flowAccumulationFiles = new List<string>();
                string flowAccumulationPath = "MapsData\\LMFWatershed\\LMF-FlowAccumulationMainBetterPadded.grd";
                flowAccumulationFiles.Add(flowAccumulationPath);
                flowAccumulationFiles.Add(flowAccumulationPath.Replace(".grd", ".gdw"));
                flowAccumulationFiles.Add(flowAccumulationPath.Replace(".grd", ".COL_TAB"));
                FileReadPath flowAccumulationReadPath = gkFieldTopicAdapter.GetFileReadPaths(flowAccumulationFiles)[0];
                if (flowAccumulationReadPath == null)
                {
                    throw new Exception("Error eT7325bQWBodiUQ27bIM: A workable MapsData\\LMFWatershed\\LMF-FlowAccumulationMainBetterPadded.grd has never been uploaded. This file must be synced because LandMapR is a windows-only program, and this is running on linux.");
                }
                string syncedFlowAccumulationPath = flowAccumulationReadPath.FullPath;

                Grid zoneGrid = Grid.LoadGrid(zoneGridPath);
                logger.Trace(Hostname.Is() + ": Loading ZoneMap Grid: " + zoneGridPath + " " + zoneMapPath);
                logger.Trace(Hostname.Is() + ": ZoneMap Grid SHA256 Hash: " + Hash.ComputeSha256HashFromFile(zoneGridPath));
                // The zone map is given a colour map of its own. This grid is later passed to the
                // generators and used for zone lookups, but it is not saved in this method.
                zoneGrid.ColorMap = "Rainbow";

                progressUpdater?.UpdateProgress(1);

                // Cancellation is checked only at this single point, after the zone map is loaded.
                // Later stages, including the weather fetch and model run, do not observe the
                // token. A cancelled run returns an Info entry with no grids.
                if (cancellationToken.IsCancellationRequested)
                {
                    result.ErrorsAndWarnings.Add(new HydrologyMaps_Error(HydrologyMaps_Error_Type.Info, "Cancelled"));
                    return (result, null, null);
                }

                progressUpdater?.UpdateProgress(1);

                // One model per zone, always ten slots. Static grids leave every slot null and
                // never read them. Dynamic grids fill all ten, because validation has already
                // guaranteed a crop planting.
                VwcZoneDataPoints[] vzdps = new VwcZoneDataPoints[10];
                if (selectedHydrologyGrid.DynamicGrid)
                {
                    // Weather is requested from the season start to the calculation end, using the
                    // field's own coordinates and preferred source. Day numbers start at 1 and
                    // follow the order of the returned records. A null response leaves the list
                    // empty, and the list is then handed to FillInWeatherDetails together with the
                    // season range.
                    ServerSync_GetWeatherDetailsForField_Result_V2 weatherResult = weatherDetailsProvider.GetWeatherDetailsForField_V2(field.FieldID, farmingSeasonStart, farmingSeasonEndToUseInCalculation, fieldHydrology.Lat, fieldHydrology.Lon, fieldHydrology.PrimaryWeatherDataSource);
                    int dayNumber = 1;
                    List<WeatherDetailsForADay> weatherDetailsList = new List<WeatherDetailsForADay>();
                    if (weatherResult != null)
                    {
                        foreach (ServerSync_WeatherDetail_V2 weatherDetail in weatherResult.WeatherDetails)
                        {
                            WeatherDetailsForADay wd = new WeatherDetailsForADay(dayNumber, weatherDetail.ObservationDT, (double)weatherDetail.HighTemp__degC, (double)weatherDetail.LowTemp__degC, (double)weatherDetail.Precipitation__mm, (double)weatherDetail.Wind__km_per_h, (double)weatherDetail.Humidity__percentage, (double)weatherDetail.SolarRadiation__w_per_m2);
                            dayNumber++;
                            weatherDetailsList.Add(wd);
                        }
                    }
                    List<WeatherDetailsForADay> weatherDetailsOnThisFieldForThisSeason = WeatherDetailsForADay_Manager.FillInWeatherDetails(weatherDetailsList, farmingSeasonStart, farmingSeasonEndToUseInCalculation);

                    for (int zone = 0; zone < vzdps.Length; zone++)
                    {
                        if (cropPlanting != null)
                        {
                            // Each zone's model is sized to the filled-in weather count and runs
                            // at an hourly interval. Its Evapotranspiration object is then
                            // configured in place, using the soil texture values of this zone and
                            // the field- and crop-level settings that are shared by every zone.
                            vzdps[zone] = new VwcZoneDataPoints(0d, TimeInterval.Hourly, weatherDetailsOnThisFieldForThisSeason.Count);
                            vzdps[zone].zone = zone;
                            Evapotranspiration et = vzdps[zone].et;
                            et.soilTextureValueClay = zoneDataPoints[zone].Clay__percentage;
                            et.soilTextureValueDensityFactor = zoneDataPoints[zone].DensityFactor__unitless;
                            et.soilTextureValueGravel = zoneDataPoints[zone].Gravels__percentage;
                            et.soilTextureValueOrganicMatter = zoneDataPoints[zone].OrganicMatter__percentage;
                            et.soilTextureValueSalinity = zoneDataPoints[zone].Salinity__DsPerM;
                            et.soilTextureValueSand = zoneDataPoints[zone].Sand__percentage;
                            et.latitude = fieldHydrology.Lat;
                            et.longitude = fieldHydrology.Lon;
                            et.ReintroduceStreamLines = fieldHydrology.ReintroduceStreamLines;
                            et.ReintroduceStreamLinesPixelBuffer = fieldHydrology.ReintroduceStreamLinesPixelBuffer;
                            et.CurrentFieldTZ = et.ChooseFieldTZ("Custom", fieldHydrology.Lat);
                            et.seedDate = cropPlantingHydrology.CropSeedDate;
                            et.CurrentCropType = et.ChooseCropType(cropPlantingHydrology.CropSeedType);
                            et.CurrentSoilTexture = et.ChooseSoilTexture(zoneDataPoints[zone].SoilClassification);
                            et.CurrentIrrigationMethod = et.ChooseIrrigationMethod(fieldHydrology.IrrigationMethod);
                            // Fixed model constants are set here rather than read from the crop
                            // record. Both root-zone depths are 0.3, the water table depth is 0.75
                            // and capillary rise uses the FAO method. The crop's
                            // RootZoneDepthOnFirstDay_m is logged above but is not applied to the
                            // model.
                            et.RootZoneDepthOnFirstDay = 0.3;
                            et.RootZoneDepthOnHundredthDay = 0.3;
                            et.DepthSubjectToDryingByEvaporation = fieldHydrology.Ze;
                            et.WaterTableDepth__m = 0.75;
                            et.CapillaryRiseMethod = "FAO";
                            // The stored millimetre starting moisture is divided by 300 to give
                            // the model's initial fraction. For example, 90 becomes 0.3, and 0,
                            // which validation rejects for dynamic grids, would become 0.
                            et.CurrentSoilMoistureContent_Guess__fraction = zoneDataPoints[zone].StartingMoistureFractionDouble / 300d;
                            et.ECe_Assumed_EC_of_soil_water__dS_per_m = cropPlantingHydrology.ECe_Assumed_EC_of_soil_water_dS_per_m;
                            et.ECe_Threshold__dS_per_m = cropPlantingHydrology.ECe_Threshold_dS_per_m;
                            et.Maximum_theoretical_yield_corresponding_to_Etc__bushels_per_acre = cropPlantingHydrology.Maximum_theoretical_yield_corresponding_to_Etc_bushels_per_acre;
                            et.useKeithSaxtonsModel = fieldHydrology.CalculateTexturesUsingSaxton;
                            et.CalculateAvailableWaterUsingTopLayerOnly = cropPlantingHydrology.TopLayerAvailableWaterOnly;
                            et.CalculateETUsingTopLayerOnly = cropPlantingHydrology.TopLayerETOnly;
                            logger.Trace(Hostname.Is() + ": vzdp[" + zone.ToString() + "] Using Keith Saxtons model: " + vzdps[zone].et.useKeithSaxtonsModel.ToString());

                            // The depth label selects the layer depth and that layer's
                            // available-water and ET multipliers from the crop record. An
                            // unrecognised label throws inside the try, so the run ends as a
                            // caught error result.
                            if (selectedHydrologyDepthInInches == "12 Inches Depth")
                            {
                                et.layerDepth__inches = 12d;
                                et.layerDepthAvailableWaterMultiplier__unitless = cropPlantingHydrology.Layer12AvailableWaterMultiplier;
                                et.layerDepthETMultiplier__unitless = cropPlantingHydrology.Layer12ETMultiplier;
                                logger.Trace(Hostname.Is() + ": vzdp[" + zone.ToString() + "] layerDepth__inches: " + vzdps[zone].et.layerDepth__inches.ToString());
                            }
                            else if (selectedHydrologyDepthInInches == "24 Inches Depth")
                            {
                                et.layerDepth__inches = 24d;
                                et.layerDepthAvailableWaterMultiplier__unitless = cropPlantingHydrology.Layer24AvailableWaterMultiplier;
                                et.layerDepthETMultiplier__unitless = cropPlantingHydrology.Layer24ETMultiplier;
                                logger.Trace(Hostname.Is() + ": vzdp[" + zone.ToString() + "] layerDepth__inches: " + vzdps[zone].et.layerDepth__inches.ToString());
                            }
                            else if (selectedHydrologyDepthInInches == "36 Inches Depth")
                            {
                                et.layerDepth__inches = 36d;
                                et.layerDepthAvailableWaterMultiplier__unitless = cropPlantingHydrology.Layer36AvailableWaterMultiplier;
                                et.layerDepthETMultiplier__unitless = cropPlantingHydrology.Layer36ETMultiplier;
                                logger.Trace(Hostname.Is() + ": vzdp[" + zone.ToString() + "] layerDepth__inches: " + vzdps[zone].et.layerDepth__inches.ToString());
                            }
                            else if (selectedHydrologyDepthInInches == "48 Inches Depth")
                            {
                                et.layerDepth__inches = 48d;
                                et.layerDepthAvailableWaterMultiplier__unitless = cropPlantingHydrology.Layer48AvailableWaterMultiplier;
                                et.layerDepthETMultiplier__unitless = cropPlantingHydrology.Layer48ETMultiplier;
                                logger.Trace(Hostname.Is() + ": vzdp[" + zone.ToString() + "] layerDepth__inches: " + vzdps[zone].et.layerDepth__inches.ToString());
                            }
                            else
                            {
                                et.layerDepth__inches = 0d;
                                logger.Trace(Hostname.Is() + ": vzdp[" + zone.ToString() + "] layerDepth__inches: " + vzdps[zone].et.layerDepth__inches.ToString() + " I.E. NOT DEFINED!");
                                throw new Exception(Hostname.Is() + ": vzdp[" + zone.ToString() + "] layerDepth__inches: " + vzdps[zone].et.layerDepth__inches.ToString() + " I.E. NOT DEFINED!");
                            }

                            et.SprinklerRate_gal_per_min = 5.6;

                            // Scaling is switched on only when the factor is neither 0 nor 1. For
                            // example, 1.15 enables scaling, while 0 or 1 disables it. The factor
                            // value itself is copied in both branches.
                            if (cropPlantingHydrology.ETScalingFactor__unitless != 0d && cropPlantingHydrology.ETScalingFactor__unitless != 1d)
                            {
                                et.UseETAdjScalingFactor = true;
                                et.ETAdjScalingFactor = cropPlantingHydrology.ETScalingFactor__unitless;
                            }
                            else
                            {
                                et.UseETAdjScalingFactor = false;
                                et.ETAdjScalingFactor = cropPlantingHydrology.ETScalingFactor__unitless;
                            }

                            // Only hours strictly before the calculation end are fed to the model,
                            // so a reading stamped exactly at the end is left out. Every zone
                            // receives the same filtered list. An empty list is detected on the
                            // first zone and returns an error without generating a grid.
                            foreach (WeatherDetailsForADay wd in weatherDetailsOnThisFieldForThisSeason)
                            {
                                if (farmingSeasonEndToUseInCalculation > wd.dt)
                                {
                                    et.weatherDetails.Add(wd);
                                }
                            }

                            if (et.weatherDetails.Count < 1)
                            {
                                result.ErrorsAndWarnings.Add(new HydrologyMaps_Error(HydrologyMaps_Error_Type.Error, "Please check the weather details - there isn't one valid reading from which to run the model. 1. Check the lat / lon for this field. The program tries to pick the closest weather station in the database based on this lat/long. It may be that the program has chosen as the closest station a station that's not reporting this year or the date range is out of the range of which this working station has reported e.g. The request is weather for May 1 -> May 31 2021 but the weather station only started reporting weather on June 10 2021, so there actually isn't any weather to report."));
                                return (result, null, null);
                            }
                        }
                    }

                    // Dumps each zone's configured model, including its recorded-value series
                    // serialised with Newtonsoft.Json, at Trace level. Nothing here changes the
                    // model.
                    for (int zone = 0; zone < vzdps.Length; zone++)
                    {
                        string prefix = Hostname.Is() + ": vzdp[" + zone.ToString() + "] ";
                        Evapotranspiration et = vzdps[zone].et;
                        logger.Trace(prefix + "CropGrowthStage: " + et.CropGrowthStage.ToString());
                        logger.Trace(prefix + "CurrentCropType: " + et.CurrentCropType?.ToString());
                        logger.Trace(prefix + "CurrentDepletionFactor: " + et.CurrentDepletionFactor?.ToString());
                        logger.Trace(prefix + "CurrentFieldTZ: " + et.CurrentFieldTZ?.ToString());
                        logger.Trace(prefix + "CurrentIrrigationMethod: " + et.CurrentIrrigationMethod?.ToString());
                        logger.Trace(prefix + "CurrentSoilMoistureContent_Guess__fraction: " + et.CurrentSoilMoistureContent_Guess__fraction.ToString());
                        logger.Trace(prefix + "CurrentSoilTexture: " + et.CurrentSoilTexture?.ToString());
                        logger.Trace(prefix + "DepthSubjectToDryingByEvaporation: " + et.DepthSubjectToDryingByEvaporation.ToString());
                        logger.Trace(prefix + "De_i_mmRecordedValues: " + JsonConvert.SerializeObject(et.De_i_mmRecordedValues));
                        logger.Trace(prefix + "ECe_Assumed_EC_of_soil_water__dS_per_m: " + et.ECe_Assumed_EC_of_soil_water__dS_per_m.ToString());
                        logger.Trace(prefix + "ECe_Threshold__dS_per_m: " + et.ECe_Threshold__dS_per_m.ToString());
                        logger.Trace(prefix + "ETAdjScalingFactor: " + et.ETAdjScalingFactor.ToString());
                        logger.Trace(prefix + "EtcAdj__mm_per_hrRecordedValues: " + et.EtcAdj__mm_per_hrRecordedValues?.ToString());
                        logger.Trace(prefix + "Infiltration_Potential__mmRecordedValues: " + JsonConvert.SerializeObject(et.Infiltration_Potential__mmRecordedValues));
                        logger.Trace(prefix + "initialDepletion_mm: " + et.initialDepletion_mm.ToString());
                        logger.Trace(prefix + "latitude: " + et.latitude.ToString());
                        logger.Trace(prefix + "longitude: " + et.longitude.ToString());
                        logger.Trace(prefix + "MaxEntries: " + et.MaxEntries.ToString());
                        logger.Trace(prefix + "Maximum_theoretical_yield_corresponding_to_Etc__bushels_per_acre: " + et.Maximum_theoretical_yield_corresponding_to_Etc__bushels_per_acre.ToString());
                        logger.Trace(prefix + "ReintroduceStreamLines: " + et.ReintroduceStreamLines.ToString());
                        logger.Trace(prefix + "ReintroduceStreamLinesPixelBuffer: " + et.ReintroduceStreamLinesPixelBuffer.ToString());
                        logger.Trace(prefix + "RootZoneDepthOnFirstDay: " + et.RootZoneDepthOnFirstDay.ToString());
                        logger.Trace(prefix + "RootZoneDepthOnHundredthDay: " + et.RootZoneDepthOnHundredthDay.ToString());
                        logger.Trace(prefix + "seedDate: " + et.seedDate.ToString());
                        logger.Trace(prefix + "SprinklerRate_gal_per_min: " + et.SprinklerRate_gal_per_min.ToString());
                        logger.Trace(prefix + "StorageActual__mmRecordedValues: " + JsonConvert.SerializeObject(et.StorageActual__mmRecordedValues));
                        logger.Trace(prefix + "StoragePot__mmRecordedValues: " + JsonConvert.SerializeObject(et.StoragePot__mmRecordedValues));
                        logger.Trace(prefix + "timeInterval: " + et.timeInterval.ToString());
                        logger.Trace(prefix + "UseETAdjScalingFactor: " + et.UseETAdjScalingFactor.ToString());
                        logger.Trace(prefix + "VMC_At_Field_Capacity__mmRecordedValues: " + JsonConvert.SerializeObject(et.VMC_At_Field_Capacity__mmRecordedValues));
                        logger.Trace(prefix + "VMC_At_Permanent_Wilting_Point__mmRecordedValues: " + JsonConvert.SerializeObject(et.VMC_At_Permanent_Wilting_Point__mmRecordedValues));
                        logger.Trace(prefix + "VMC_mmRecordedValues: " + JsonConvert.SerializeObject(et.VMC_mmRecordedValues));
                        logger.Trace(prefix + "Zr_Adj__mRecordedValues: " + JsonConvert.SerializeObject(et.Zr_Adj__mRecordedValues));
                        logger.Trace(prefix + "Zr_Factor__mRecordedValues: " + JsonConvert.SerializeObject(et.Zr_Factor__mRecordedValues));
                        logger.Trace(prefix + "weatherDetails: " + JsonConvert.SerializeObject(et.weatherDetails));
                    }
                }

                // StandardGrid is tested before DynamicGrid, so a type flagged as both is
                // generated as a standard grid from the zone soil values. A type flagged as
                // neither throws in the final branch.
                if (selectedHydrologyGrid.StandardGrid)
                {
                    grid = Grid_Manager.ConvertToHydrologyGrid(zoneGrid, zoneDataPoints, selectedHydrologyGrid, percentAvailableWaterZone, mmAvailableWaterLKG, percentWaterUsedPerDay);
                    grid.ColorMap = selectedHydrologyGrid.ColorMap;
                }
                else if (selectedHydrologyGrid.DynamicGrid)
                {
                    if (vzdps.Length == 0)
                    {
                        result.ErrorsAndWarnings.Add(new HydrologyMaps_Error(HydrologyMaps_Error_Type.Error, "There were no weather details found for this grid, so the grid can't be calculated. Please check the weather detail tab."));
                        return (result, null, null);
                    }

                    // The dynamic grid is built from the zone map and the ten zone models. The
                    // optional scaling multiplies every cell only when the factor is positive and
                    // not 1. For example, 1.2 turns a 50 into 60, while 0, negative values and 1
                    // leave the grid unchanged.
                    grid = Grid_Manager.GenerateDynamicHydrologyGrid(zoneGrid, vzdps, selectedHydrologyGrid, percentAvailableWaterZone, mmAvailableWaterLKG, percentWaterUsedPerDay);
                    if (cropPlantingHydrology.GridScalingFactor__unitless > 0d && cropPlantingHydrology.GridScalingFactor__unitless != 1d)
                    {
                        double gridScalingFactor = cropPlantingHydrology.GridScalingFactor__unitless;
                        grid.MultiplyValuesOfGrid(gridScalingFactor);
                    }
                    grid.ColorMap = selectedHydrologyGrid.ColorMap;

                    // Temporal depressions are applied only to the 12-inch layer and only when the
                    // field requests them. In a total or rooting-depth run, the deeper layers skip
                    // this step.
                    if (fieldHydrology.IncorporateTemporalDepressions && inchDepth == 12)
                    {
                        TimeStamped.WriteLine(methodName + ": Overlaying temporal depressions.");
                        Grid mmToFloodGrid = null;
                        // An explicitly supplied flood grid file takes priority over the synced
                        // rain-to-flood grid. The synced path was already resolved earlier in the
                        // run, or the run would have thrown.
                        if (string.IsNullOrEmpty(mmToFloodGridFilename))
                        {
                            if (string.IsNullOrEmpty(syncedRainToFloodPath))
                            {
                                string msg = "Error TtuozoLYM586gWaJoh: There is no mm_to_flood stored in S3 for this field. One needs to be made up by running the desktop version once and then synchronizing.";
                                logger.Error(msg);
                                throw new Exception(msg);
                            }
                            mmToFloodGrid = Grid.LoadGrid(syncedRainToFloodPath);
                        }
                        else
                        {
                            mmToFloodGrid = Grid.LoadGrid(mmToFloodGridFilename);
                        }

                        // The emptiness test reports double.MinValue for a grid with no values. In
                        // that case the step only posts a status message and the grid is left as
                        // generated.
                        if (mmToFloodGrid.IsGridCompletelyEmptyIfItIsNotThenWhatIsMaxValue() == double.MinValue)
                        {
                            progressUpdater?.UpdateStatusMessage("Requested to apply temporal depressions but the temporal depressions grid doesn't contain any depressions.");
                        }
                        else
                        {
                            progressUpdater?.UpdateStatusMessage("Applying temporal depressions.");

                            List<DepressionGridsOfRainEvents> depressionGrids = new List<DepressionGridsOfRainEvents>();
                            // For each zone the model hours are walked backwards from the last
                            // one, while the hour lies within the 30 days before the calculation
                            // end. The loop stops before reaching index 0, and it tests dates in
                            // zone 0's list, which is identical for every zone. Because the walk
                            // runs backwards, the running totals at a given hour hold the water
                            // lost between that hour and the end of the run.
                            for (int zone = 0; zone < 10; zone++)
                            {
                                double cumulativeET = 0d;
                                double cumulativeEvaporation = 0d;
                                double cumulativeInfiltration = 0d;
                                // Evaporation and infiltration are scaled by the field's
                                // depression factors. ET is summed unscaled and stored, but only
                                // evaporation and infiltration count as losses below.
                                for (int hour = vzdps[0].et.weatherDetails.Count - 1; vzdps[0].et.weatherDetails[hour].dt > farmingSeasonEndToUseInCalculation.AddDays(-30d) && hour > 0; hour--)
                                {
                                    WeatherDetailsForADay weatherDetail = vzdps[zone].et.weatherDetails[hour];
                                    cumulativeET += vzdps[zone].et.EtcAdj__mm_per_hrRecordedValues[hour];
                                    cumulativeEvaporation += vzdps[zone].et.Evaporation__mm_per_hr(hour) * fieldHydrology.TemporalDepressionEvaporationFactor;
                                    cumulativeInfiltration += vzdps[zone].et.Depth_of_infiltration__mm_per_hr(hour) * fieldHydrology.TemporalDepressionInfiltrationFactor;

                                    foreach (DepressionGridsOfRainEvents depression in depressionGrids)
                                    {
                                        if (weatherDetail.dt == depression.dtOfThisGrid)
                                        {
                                            // An entry created by an earlier zone has its other
                                            // zones' slots still at double.MinValue. When a later
                                            // zone reaches the same hour, its own totals are
                                            // written into those slots. Slots that already hold a
                                            // value are not overwritten.
                                            if (depression.cumulativeET[zone] == double.MinValue)
                                            {
                                                depression.cumulativeET[zone] = cumulativeET;
                                            }
                                            if (depression.cumulativeEvapotranspiration[zone] == double.MinValue)
                                            {
                                                depression.cumulativeEvapotranspiration[zone] = cumulativeEvaporation;
                                            }
                                            if (depression.cumulativeDrainRate[zone] == double.MinValue)
                                            {
                                                depression.cumulativeDrainRate[zone] = cumulativeInfiltration;
                                            }
                                        }
                                    }

                                    // A rain hour starts a new depression only when its rainfall
                                    // exceeds the water lost since then, and only if no depression
                                    // exists yet for that timestamp. For example, with 3 mm
                                    // infiltrated and 2 mm evaporated, 8 mm of rain exceeds the 5
                                    // mm lost and creates one. A 4 mm rain does not.
                                    double waterLost = cumulativeInfiltration + cumulativeEvaporation;
                                    if (weatherDetail.precipitation_mm > 0d)
                                    {
                                        if (weatherDetail.precipitation_mm > waterLost && notAlreadyConsideredThisDateTime(depressionGrids, weatherDetail.dt))
                                        {
                                            DepressionGridsOfRainEvents newDepression = new DepressionGridsOfRainEvents();
                                            newDepression.dtOfThisGrid = weatherDetail.dt;
                                            // Each new depression grid is a clone of the flood
                                            // grid, filtered by
                                            // Grid_Manager.CloneAndRemoveGreaterThan with the
                                            // hour's rainfall in millimetres as the threshold. The
                                            // flood grid itself is not changed.
                                            Grid depressionGrid = Grid_Manager.CloneAndRemoveGreaterThan(mmToFloodGrid, weatherDetail.precipitation_mm);
                                            newDepression.depressionGrid = depressionGrid;
                                            newDepression.cumulativeET[zone] = cumulativeET;
                                            newDepression.cumulativeEvapotranspiration[zone] = cumulativeEvaporation;
                                            newDepression.cumulativeDrainRate[zone] = cumulativeInfiltration;
                                            depressionGrids.Add(newDepression);
                                        }
                                    }
                                }
                            }

                            // Each depression then loses, pixel by pixel, its own zone's
                            // evaporation plus drainage total, with the zone map choosing which of
                            // the ten values applies. For example, a zone-3 pixel loses
                            // zoneLosses[2].
                            foreach (DepressionGridsOfRainEvents depression in depressionGrids)
                            {
                                double[] zoneLosses = new double[10];
                                for (int zone = 0; zone < 10; zone++)
                                {
                                    zoneLosses[zone] = depression.cumulativeEvapotranspiration[zone] + depression.cumulativeDrainRate[zone];
                                }
                                depression.depressionGrid = depression.depressionGrid.SubtractPixelWiseSomeParticularZoneValue(zoneLosses, zoneGrid);
                            }

                            List<Grid> depressionGridList = new List<Grid>();
                            foreach (DepressionGridsOfRainEvents depression in depressionGrids)
                            {
                                depressionGridList.Add(depression.depressionGrid);
                            }

                            // The remaining depressions are merged by keeping the largest value
                            // per pixel, and that merged grid is added to the hydrology grid. The
                            // debug copies go to the folder of mmToFloodGridFilename. If that name
                            // is null or empty, GetDirectoryName returns null and the path starts
                            // directly with a backslash.
                            if (depressionGridList.Count > 0)
                            {
                                Grid maxDepressionsGrid = mmToFloodGrid.ChooseLargestPixelValuesOfGridList(depressionGridList);
                                string debugFolder = Path.GetDirectoryName(mmToFloodGridFilename);
                                string maxDepressionsPath = debugFolder + "\\MaxDepressions-" + selectedHydrologyDepthInInches + "-" + field.FieldName + ".grd";
                                TemporaryFilesFolders.MakeSubFoldersIfTheyDontExistOfThisFile(maxDepressionsPath);
                                TimeStamped.WriteLine(methodName + ": Saving debug max temporal depression grid to " + maxDepressionsPath);
                                maxDepressionsGrid.SaveGrid(maxDepressionsPath);
                                grid = grid.AddPixelWise(maxDepressionsGrid);
                                string newlyGeneratedPath = debugFolder + "\\NewlyGeneratedGrid-" + selectedHydrologyDepthInInches + "-" + field.FieldName + ".grd";
                                TemporaryFilesFolders.MakeSubFoldersIfTheyDontExistOfThisFile(newlyGeneratedPath);
                                TimeStamped.WriteLine(methodName + ": Saving debug newly Generate Grid grid to " + newlyGeneratedPath);
                                grid.SaveGrid(newlyGeneratedPath);
                            }
                            else
                            {
                                string msg = TimeStamped.StringMessage(methodName + ": Advisory E3BWaALWe2C3m3uNxdhT: No temporal depression grids found to add to the hydrology grid. Choose another end-date, preferably one a small number of hours after a high rainfall event.");
                                TimeStamped.WriteLine(msg);
                                logger.Error(msg);
                            }
                        }
                    }
                }
                else
                {
                    string msg = "Error 55YxB6MDgsjn6i3be5: The grid chosen (" + selectedHydrologyGrid.Title + ") is neither a static grid nor a dynamic grid. It should be one of these types.";
                    TimeStamped.WriteLine(methodName + ": " + msg);
                    throw new Exception(msg);
                }

                progressUpdater?.UpdateProgress(1);

                // Stream-line reintroduction applies at every depth, not only 12 inches. A
                // flow-accumulation file beside the supplied flood grid is preferred, then the
                // synced copy. If neither file exists, the run throws with guidance on
                // regenerating the grids.
                if (fieldHydrology.ReintroduceStreamLines)
                {
                    string flowAccumulationGridPath = string.Empty;
                    string localFlowAccumulationPath = string.Empty;
                    if (mmToFloodGridFilename != null)
                    {
                        localFlowAccumulationPath = mmToFloodGridFilename.Replace("LMF-mm_of_Rain_To_Flood.grd", "LMF-FlowAccumulationMainBetterPadded.grd");
                    }

                    if (File.Exists(localFlowAccumulationPath))
                    {
                        flowAccumulationGridPath = localFlowAccumulationPath;
                    }
                    else if (File.Exists(syncedFlowAccumulationPath))
                    {
                        flowAccumulationGridPath = syncedFlowAccumulationPath;
                    }
                    else
                    {
                        string msg = "Error 369se4u8gRPByxgssB: The LMF-FlowAccumulationMainBetterPadded.grd doesn't exist locally nor in S3. The way to fix this error is to run the WaterMaps generator once on this field and then synchronize, which will create the LMF grids in the right place and then upload them to the database.";
                        logger.Error(msg);
                        throw new Exception(msg);
                    }

                    if (File.Exists(flowAccumulationGridPath))
                    {
                        Grid flowAccumulationGrid = Grid.LoadGrid(flowAccumulationGridPath);
                        TimeStamped.WriteLine(methodName + ": Dimensions of LMFFAMBPG are(" + flowAccumulationGrid.XCols.ToString() + "," + flowAccumulationGrid.YRows.ToString() + ").");
                        // If the flow-accumulation grid has a different size from the hydrology
                        // grid, it is resampled onto the hydrology grid's rows and columns first.
                        // The buffer, mask and overlay steps below need matching cell counts.
                        if (flowAccumulationGrid.XCols != grid.XCols || flowAccumulationGrid.YRows != grid.YRows)
                        {
                            flowAccumulationGrid = grid.Clone().MakeGridWithThisManyRowsAndColumnsFromThisOtherOneParallel(grid, flowAccumulationGrid);
                        }
                        double[,] flowAccumulationArray = flowAccumulationGrid.Make2DDoubleArrayFromGridParallel();
                        // The flow-accumulation array is widened by the field's pixel buffer, and
                        // the largest value inside the mask formed with the hydrology grid is
                        // found. The buffered grid is then homogenised to that value before being
                        // overlaid onto the hydrology grid with the "overlay" mode.
                        double[,] bufferedArray = flowAccumulationGrid.Buffer2DArrayByThisManyPixels(flowAccumulationArray, fieldHydrology.ReintroduceStreamLinesPixelBuffer);
                        Grid bufferedGrid = flowAccumulationGrid.ReplaceGridValuesWithThis2DArray(bufferedArray);
                        double largestValueWithinMask = flowAccumulationGrid.FindLargestValueWithinMask(grid, bufferedGrid, 0);
                        Grid homogenizedGrid = bufferedGrid.homogenizeGridValues(bufferedGrid, largestValueWithinMask);
                        homogenizedGrid.Make2DDoubleArrayFromGridParallel();
                        grid.Make2DDoubleArrayFromGridParallel();

                        string debugFolder = Path.GetDirectoryName(mmToFloodGridFilename);
                        string homogenizedPath = debugFolder + "\\fambpRebuiltHomogenized-" + selectedHydrologyDepthInInches + "-" + field.FieldName + ".grd";
                        TemporaryFilesFolders.MakeSubFoldersIfTheyDontExistOfThisFile(homogenizedPath);
                        TimeStamped.WriteLine(methodName + ": Saving debug grid to " + homogenizedPath);
                        homogenizedGrid.SaveGrid(homogenizedPath);

                        string newlyGeneratedPath = debugFolder + "\\newlyGeneratedGrid-" + selectedHydrologyDepthInInches + "-" + field.FieldName + ".grd";
                        TemporaryFilesFolders.MakeSubFoldersIfTheyDontExistOfThisFile(newlyGeneratedPath);
                        TimeStamped.WriteLine(methodName + ": Saving debug grid to " + newlyGeneratedPath);
                        grid.SaveGrid(newlyGeneratedPath);

                        grid = grid.OverlayOrMergeGridOntoAnother(grid, homogenizedGrid, true, false, "overlay", 0d, 0d, false);
                        string overlaidPath = debugFolder + "\\Overlaid-" + selectedHydrologyDepthInInches + "-" + field.FieldName + ".grd";
                        TemporaryFilesFolders.MakeSubFoldersIfTheyDontExistOfThisFile(overlaidPath);
                        TimeStamped.WriteLine(methodName + ": Saving debug grid to " + overlaidPath);
                        grid.SaveGrid(overlaidPath);
                        grid.Make2DDoubleArrayFromGridParallel();
                        TimeStamped.WriteLine(methodName + ": break.");
                    }
                    else
                    {
                        throw new Exception("Error T42K6W3IMh9a6IaS4Z24: Couldn't load LMF-FlowAccumulationMainBetterPadded.grd, but it should exist. ");
                    }
                }

                // UTM positioning is set from the field's latitude and longitude before the
                // tracking step. Tracking reads pixels at that same GPS point.
                grid.SetUTM(fieldHydrology.Lat, fieldHydrology.Lon);
                grid.Clone();

                // The tracked grid is derived only for dynamic, non-standard grids whose field has
                // TrackSoilMoisture set. Otherwise trackedGrid stays null, and callers treat null
                // as meaning it was not generated.
                if (!selectedHydrologyGrid.StandardGrid && selectedHydrologyGrid.DynamicGrid && fieldHydrology.TrackSoilMoisture)
                {
                    trackedGrid = grid.Clone();
                    double pixelValueBeforeScaling = trackedGrid.WhatIsThePixelValueOfThisGPSLocationWithinThisGrid(fieldHydrology.Lat, fieldHydrology.Lon);
                    TimeStamped.WriteLine(methodName + ": Value of this pixel in the grid before scaling is " + pixelValueBeforeScaling.ToString());
                    zoneGrid.SetUTM(fieldHydrology.Lat, fieldHydrology.Lon);
                    double zonePixelValue = zoneGrid.WhatIsThePixelValueOfThisGPSLocationWithinThisGrid(fieldHydrology.Lat, fieldHydrology.Lon);
                    // Zones are 1-based, so both looked-up zones are reduced by one to index
                    // vzdps. A zone of 0 or above 10 would index outside the ten models. The
                    // generated-grid zone supplies the weather count, while the zone-map zone
                    // supplies the VMC reading.
                    int generatedGridZone = trackedGrid.GetZoneOfThisValueWithinTheGridAsIfItWereAZoneMap(pixelValueBeforeScaling);
                    int zoneMapZone = zoneGrid.GetZoneOfThisValueWithinTheGridAsIfItWereAZoneMap(zonePixelValue);
                    TimeStamped.WriteLine(methodName + ": This is a zone " + generatedGridZone.ToString() + " pixel from Generated Grid.");
                    TimeStamped.WriteLine(methodName + ": This is a zone " + zoneMapZone.ToString() + " pixel from Zone Map.");
                    double fieldCapacity = vzdps[generatedGridZone - 1].et.CurrentSoilTexture.fieldCapacityFromSaxton__PercentageOfVolume;
                    double wiltingPoint = vzdps[generatedGridZone - 1].et.CurrentSoilTexture.wiltingPointFromSaxton__PercentageOfVolume;
                    TimeStamped.WriteLine(methodName + ": The Field Capacity of this zone is " + fieldCapacity.ToString());
                    TimeStamped.WriteLine(methodName + ": The Wilt Point of this zone is " + wiltingPoint.ToString());
                    TimeStamped.WriteLine(methodName + ": Range of the texture is " + (fieldCapacity - wiltingPoint).ToString());
                    TimeStamped.WriteLine(methodName + ": Weather Station Soil Moisture percentage is " + soilMoisture__percentage.ToString());
                    int weatherDetailsCount = vzdps[generatedGridZone - 1].et.weatherDetails.Count;
                    double vmc = vzdps[zoneMapZone - 1].et.VMC__mm(weatherDetailsCount);
                    // Every tracked cell is multiplied by the ratio of measured soil moisture to
                    // the modelled VMC. For example, a measured 30 against a modelled 25 gives
                    // 1.2, so a cell of 50 becomes 60. A modelled VMC of 0 makes the factor
                    // infinite or NaN. Field capacity and wilting point are only logged.
                    double scalingFactor = soilMoisture__percentage / vmc;
                    trackedGrid.MultiplyValuesOfGrid(scalingFactor);
                    TimeStamped.WriteLine(methodName + ": In Volumetric Water Content [At Time] (mm) VMC__mm is " + vmc.ToString());
                    double pixelValueAfterScaling = trackedGrid.WhatIsThePixelValueOfThisGPSLocationWithinThisGrid(fieldHydrology.Lat, fieldHydrology.Lon);
                    TimeStamped.WriteLine(methodName + ": Value of this pixel in the grid after scaling is " + pixelValueAfterScaling.ToString());
                    TimeStamped.WriteLine(methodName + ": Scaling factor was " + scalingFactor.ToString());
                    TimeStamped.WriteLine(methodName + ": break.");
                }

                logger.Trace(Hostname.Is() + ": Smoothing: " + selectedGridSmoothing);
                // The smoothing radius is the window's half-width in cells: 1.5, 2.5, 3.5 or 4.5
                // times the grid resolution for 3x3, 5x5, 7x7 and 9x9. For example, 5x5 on 10 m
                // cells searches 25 m each way. The tracked grid is smoothed with the same radius
                // at its own resolution.
                if (selectedGridSmoothing != "None")
                {
                    if (selectedGridSmoothing == "Smooth 3x3 grid")
                    {
                        grid = grid.SmoothXByX(true, 1.5 * grid.XResolution, 1.5 * grid.YResolution);
                        if (trackedGrid != null)
                        {
                            trackedGrid = trackedGrid.SmoothXByX(true, 1.5 * trackedGrid.XResolution, 1.5 * trackedGrid.YResolution);
                        }
                    }
                    else if (selectedGridSmoothing == "Smooth 5x5 grid")
                    {
                        grid = grid.SmoothXByX(true, 2.5 * grid.XResolution, 2.5 * grid.YResolution);
                        if (trackedGrid != null)
                        {
                            trackedGrid = trackedGrid.SmoothXByX(true, 2.5 * trackedGrid.XResolution, 2.5 * trackedGrid.YResolution);
                        }
                    }
                    else if (selectedGridSmoothing == "Smooth 7x7 grid")
                    {
                        grid = grid.SmoothXByX(true, 3.5 * grid.XResolution, 3.5 * grid.YResolution);
                        if (trackedGrid != null)
                        {
                            trackedGrid = trackedGrid.SmoothXByX(true, 3.5 * trackedGrid.XResolution, 3.5 * trackedGrid.YResolution);
                        }
                    }
                    else if (selectedGridSmoothing == "Smooth 9x9 grid")
                    {
                        grid = grid.SmoothXByX(true, 4.5 * grid.XResolution, 4.5 * grid.YResolution);
                        if (trackedGrid != null)
                        {
                            trackedGrid = trackedGrid.SmoothXByX(true, 4.5 * trackedGrid.XResolution, 4.5 * trackedGrid.YResolution);
                        }
                    }
                    else
                    {
                        // An unrecognised smoothing label is not fatal. It adds a Warning entry
                        // and returns the unsmoothed grids with Success set to true.
                        result.ErrorsAndWarnings.Add(new HydrologyMaps_Error(HydrologyMaps_Error_Type.Warning, "An invalid smoothing operation was chosen(" + selectedGridSmoothing + "). Sorry, I don't know what to smooth here, so I will continue, but won't smooth anything."));
                    }
                }

                progressUpdater?.UpdateProgress(1);
                progressUpdater?.UpdateProgress(1);
                progressUpdater?.UpdateStatusMessage("Finished Water Model generation");

                result.Success = true;
                return (result, grid, trackedGrid);
            }
            catch (Exception ex)
            {
                // Any exception thrown inside the try, including those from missing files, an
                // unknown depth or an unknown grid type, becomes one Error entry holding the
                // message and stack trace. The run then returns Success false with both grids
                // null.
                logger.Trace("Error-6Q6D6mw3CGkkY8r6vx: " + ex.Message + " " + ex.StackTrace);
                result.ErrorsAndWarnings.Add(new HydrologyMaps_Error(HydrologyMaps_Error_Type.Error, "Error-6Q6D6mw3CGkkY8r6vx " + ex.Message + " " + ex.StackTrace));
                result.Success = false;
                return (result, null, null);
            }
        }

        /// <summary>
        /// Returns false as soon as an existing depression has exactly the same timestamp, and true
        /// otherwise, including for an empty list. The depression loop uses it to allow at most one
        /// depression per rain hour.
        /// </summary>
        public static bool notAlreadyConsideredThisDateTime(List<DepressionGridsOfRainEvents> lodg, DateTime dt)
        {
            foreach (DepressionGridsOfRainEvents depression in lodg)
            {
                if (depression.dtOfThisGrid == dt)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Runs the requested grid kind and saves its outputs through the sync adapter, returning
        /// the result and the main grid. Normal grids honour the save checkbox. Total and
        /// rooting-depth grids always save the combined grid. A KMZ is always written from a grid
        /// file that has already been saved and finalised, so each grid save comes before its KMZ.
        /// </summary>
        public static (HydrologyMaps_Generator_Result, Grid) ProcessGrid(CancellationToken cancellationToken, WeatherDetails_Provider weatherDetails_Provider, IHydrologyMaps_Generator_ProgressUpdater progressUpdater, ICRDataContext dataContext, int utmZone, FileSyncTopicAdapter gkFieldTopicAdapter, bool saveHydrologyGrid, string hydrologyGridSavePath, bool saveKMZ, string hydrologyKMZSavePath, bool warnMe, IField field, DateTime farmingSeasonEndToUseInCalculation, string zoneMapPath, DateTime mmAvailableWaterLKGDT, double mmAvailableWaterLKG, DateTime percentAvailablewaterDateTime, double percentWaterUsedPerDay, int percentAvailableWaterZone, HydrologyGridType selectedHydrologyGrid, string selectedGridSmoothing, DateTime farmingSeasonStart, DateTime farmingSeasonEnd, HydrologyFinalGridType finalGridType, string selectedHydrologyDepthInInches, FieldSoilPropertiesTable fieldSoilPropertiesTable, SaveGridPromptBeforeOverwritingDelegate promptBeforeOverwritingDelegate, ShowWarningDelegate saveGridShowWarningDelegate, string mmToFloodGridFilename, double soilMoisture__percentage)
        {
            string methodName = MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name;
            TimeStamped.WriteLine(methodName + ": Starting.");
            logger.Error(TimeStamped.StringMessage(methodName + ": ProcessGrid starting..."));
            // Write paths for both outputs are reserved before any validation runs, so this
            // happens even for runs that return early with an error.
            FileWritePath gridWritePath = gkFieldTopicAdapter.GetFileWritePath(hydrologyGridSavePath);
            FileWritePath kmzWritePath = gkFieldTopicAdapter.GetFileWritePath(hydrologyKMZSavePath);
            Grid grid;

            // The calculation end must be strictly more than one hour after the season start. An
            // end exactly one hour later fails the test, and so does any end earlier than that.
            if (!(farmingSeasonEndToUseInCalculation > farmingSeasonStart.AddHours(1d)))
            {
                HydrologyMaps_Generator_Result dateResult = new HydrologyMaps_Generator_Result();
                dateResult.ErrorsAndWarnings.Add(new HydrologyMaps_Error(HydrologyMaps_Error_Type.Error, "The farming season end date (" + farmingSeasonEndToUseInCalculation.ToString() + ") must be at least one hour after the farming season start date (" + farmingSeasonStart.ToString() + "). Please change one of those two values to make this suit."));
                return (dateResult, null);
            }

            // A KMZ is made from the saved grid file, so asking for a KMZ without saving the grid
            // is rejected before any model work starts.
            if (saveKMZ && !saveHydrologyGrid)
            {
                return (new HydrologyMaps_Generator_Result() { ErrorsAndWarnings = { new HydrologyMaps_Error(HydrologyMaps_Error_Type.Error, "If you want a KMZ, then you must 'save' a grid also. You need to check the 'save' grid before you can run this process.") } }, null);
            }

            // The field hydrology is read from the field here, ahead of the null check on field
            // just below.
            IFieldHydrology fieldHydrology = field.FieldHydrology();
            ICropPlanting cropPlanting = null;
            ICropPlantingHydrology cropPlantingHydrology = null;
            if (field != null)
            {
                // Only the first crop planting listed for the calculation end's year is used. An
                // empty list leaves both cropPlanting and cropPlantingHydrology null, which the
                // layer run then reports as an error.
                List<ICropPlanting> cropPlantings = field.ICropPlantingsForYear(farmingSeasonEndToUseInCalculation.Year);
                if (cropPlantings.Count > 0)
                {
                    cropPlanting = cropPlantings[0];
                }
            }
            if (cropPlanting != null)
            {
                cropPlantingHydrology = cropPlanting.CropPlantingHydrology();
            }

            logger.Error(TimeStamped.StringMessage(methodName + ": Selecting Grid type..."));

            if (finalGridType == HydrologyFinalGridType.Normal)
            {
                HydrologyMaps_Generator_Result result;
                Grid trackedGrid = null;
                (result, grid, trackedGrid) = ProcessRunCommandForNormalGrid(weatherDetails_Provider, progressUpdater, selectedHydrologyGrid, selectedGridSmoothing, field, fieldHydrology, cropPlanting, cropPlantingHydrology, farmingSeasonEndToUseInCalculation, gkFieldTopicAdapter, zoneMapPath, mmAvailableWaterLKGDT, mmAvailableWaterLKG, percentWaterUsedPerDay, percentAvailableWaterZone, fieldSoilPropertiesTable, selectedHydrologyDepthInInches, farmingSeasonStart, farmingSeasonEnd, cancellationToken, mmToFloodGridFilename, soilMoisture__percentage);
                // The grid is saved only after a successful run with the save box ticked. A failed
                // run returns its result and a null grid without writing anything.
                if (result.Success)
                {
                    if (saveHydrologyGrid)
                    {
                        Grid_Manager.SaveGrid(grid, saveHydrologyGrid, gridWritePath.FullPath, warnMe, promptBeforeOverwritingDelegate, saveGridShowWarningDelegate);
                        logger.Error(Hostname.Is() + ": Save Grid to : " + gridWritePath.FullPath);
                        TimeStamped.WriteLine(methodName + ": Save grid to " + gridWritePath.FullPath);
                        gkFieldTopicAdapter.FinalizeFileWrite(gridWritePath);

                        if (trackedGrid != null)
                        {
                            if (fieldHydrology.PublishTrackedSoilMoisture)
                            {
                                // The tracked copy is saved beside the main grid, with ".Tracked"
                                // inserted before the extension, and only when the field asks to
                                // publish tracked soil moisture.
                                string trackedGridPath = FilenameOperations.AppendToFilenameBeforeExtension(gridWritePath.FullPath, ".Tracked");
                                Grid_Manager.SaveGrid(trackedGrid, saveHydrologyGrid, trackedGridPath, warnMe, promptBeforeOverwritingDelegate, saveGridShowWarningDelegate);
                                logger.Error(Hostname.Is() + ": Save Tracked Grid to : " + FilenameOperations.AppendToFilenameBeforeExtension(gridWritePath.FullPath, ".Tracked"));
                                TimeStamped.WriteLine(methodName + ": Save Tracked Grid to : " + trackedGridPath);
                                gkFieldTopicAdapter.FinalizeFileWrite(gridWritePath);
                            }
                            else
                            {
                                TimeStamped.WriteLine(methodName + ": Not saving Tracked grid - not requested to by field properties.");
                            }
                        }
                        else
                        {
                            TimeStamped.WriteLine(methodName + ": Tracked grid was not generated, so cannot consider saving grid.");
                        }

                        if (saveKMZ)
                        {
                            TimeStamped.WriteLine(methodName + ": Save KMZ to " + kmzWritePath.FullPath);
                            // The KMZ is generated from the grid file just written, using the
                            // grid's colour map and the crop's supplementary map text. The tracked
                            // KMZ below is built from the tracked file but also uses the main
                            // grid's colour map.
                            GrdToKml.SaveKMZ(dataContext, gridWritePath.FullPath, kmzWritePath.FullPath, utmZone, true, grid.ColorMap, cropPlantingHydrology.MapSupplementaryText, "", "");
                            gkFieldTopicAdapter.FinalizeFileWrite(kmzWritePath);

                            if (trackedGrid != null)
                            {
                                if (fieldHydrology.PublishTrackedSoilMoisture)
                                {
                                    string trackedGridPath = FilenameOperations.AppendToFilenameBeforeExtension(gridWritePath.FullPath, ".Tracked");
                                    string trackedKmzPath = FilenameOperations.AppendToFilenameBeforeExtension(kmzWritePath.FullPath, ".Tracked");
                                    TimeStamped.WriteLine(methodName + ": Save Tracked KMZ to : " + trackedKmzPath);
                                    GrdToKml.SaveKMZ(dataContext, trackedGridPath, trackedKmzPath, utmZone, true, grid.ColorMap, cropPlantingHydrology.MapSupplementaryText, "", "");
                                    gkFieldTopicAdapter.FinalizeFileWrite(kmzWritePath);
                                }
                                else
                                {
                                    TimeStamped.WriteLine(methodName + ": Not saving Tracked KMZ - not requested to by field properties.");
                                }
                            }
                            else
                            {
                                TimeStamped.WriteLine(methodName + ": Tracked grid was not generated, so cannot consider saving KMZ.");
                            }
                        }
                    }
                    else
                    {
                        TimeStamped.WriteLine(methodName + ": Not saving grid per checkbox.");
                    }
                }
                return (result, grid);
            }

            // Runs the four depth layers in the order 12, 24, 36 and 48 inches, each with full
            // validation and modelling. The first failing layer's result is returned at once, so
            // no total is saved. Temporal depressions affect only the 12-inch layer.
            if (finalGridType == HydrologyFinalGridType.Total)
            {
                HydrologyMaps_Generator_Result result = null;
                List<DepthGrid> depthGrids = new List<DepthGrid>();
                depthGrids.Add(new DepthGrid("12 Inches Depth"));
                depthGrids.Add(new DepthGrid("24 Inches Depth"));
                depthGrids.Add(new DepthGrid("36 Inches Depth"));
                depthGrids.Add(new DepthGrid("48 Inches Depth"));

                foreach (DepthGrid depthGrid in depthGrids)
                {
                    Grid trackedGrid = null;
                    (result, grid, trackedGrid) = ProcessRunCommandForNormalGrid(weatherDetails_Provider, progressUpdater, selectedHydrologyGrid, selectedGridSmoothing, field, fieldHydrology, cropPlanting, cropPlantingHydrology, farmingSeasonEndToUseInCalculation, gkFieldTopicAdapter, zoneMapPath, mmAvailableWaterLKGDT, mmAvailableWaterLKG, percentWaterUsedPerDay, percentAvailableWaterZone, fieldSoilPropertiesTable, depthGrid.Depth, farmingSeasonStart, farmingSeasonEnd, cancellationToken, mmToFloodGridFilename, soilMoisture__percentage);
                    if (!result.Success)
                    {
                        return (result, null);
                    }
                    depthGrid.Grid = grid;
                    depthGrid.TrackedGrid = trackedGrid;
                }

                Grid combinedGrid = null;
                Grid combinedTrackedGrid = null;
                (combinedGrid, combinedTrackedGrid) = DepthGrid_Manager.CombineDepthGrids(depthGrids, selectedHydrologyGrid.TotalGridOperation, selectedHydrologyGrid);

                // For the available-water-per-cm static type, the total is converted to
                // millimetres over 120 cm. Units are set to "mm/120cm", every cell is multiplied
                // by the factor that converts 1 of the original unit to it, and the label is then
                // set to "mm". The tracked total is converted the same way only when it will be
                // published.
                if (selectedHydrologyGrid is HydrologyGridType_Static_AvailableWater_cm_per_cm)
                {
                    string originalUnits = combinedGrid.Units;
                    combinedGrid.Units = "mm/120cm";
                    combinedGrid.MultiplyValuesOfGrid(UnitConversion.ConvertUnits(1d, originalUnits, combinedGrid.Units));
                    combinedGrid.Units = "mm";
                    if (fieldHydrology.PublishTrackedSoilMoisture && combinedTrackedGrid != null)
                    {
                        combinedTrackedGrid.Units = "mm/120cm";
                        combinedTrackedGrid.MultiplyValuesOfGrid(UnitConversion.ConvertUnits(1d, originalUnits, combinedTrackedGrid.Units));
                        combinedTrackedGrid.Units = "mm";
                    }
                }

                TimeStamped.WriteLine(methodName + ": Save grid to " + gridWritePath.FullPath);
                // The total grid is saved whatever the state of the save checkbox, because true is
                // passed for the save flag.
                Grid_Manager.SaveGrid(combinedGrid, true, gridWritePath.FullPath, warnMe, promptBeforeOverwritingDelegate, saveGridShowWarningDelegate);
                gkFieldTopicAdapter.FinalizeFileWrite(gridWritePath);

                if (saveKMZ)
                {
                    TimeStamped.WriteLine(methodName + ": Save KMZ to " + kmzWritePath.FullPath);
                    GrdToKml.SaveKMZ(dataContext, gridWritePath.FullPath, kmzWritePath.FullPath, utmZone, true, combinedGrid.ColorMap, cropPlantingHydrology.MapSupplementaryText, "", "");
                    gkFieldTopicAdapter.FinalizeFileWrite(kmzWritePath);
                }
                else
                {
                    TimeStamped.WriteLine(methodName + ": Not saving KMZ per checkbox status.");
                }

                if (fieldHydrology.PublishTrackedSoilMoisture)
                {
                    if (combinedTrackedGrid != null)
                    {
                        string trackedGridPath = FilenameOperations.AppendToFilenameBeforeExtension(gridWritePath.FullPath, ".Tracked");
                        TimeStamped.WriteLine(methodName + ": Save tracked grid to " + trackedGridPath);
                        Grid_Manager.SaveGrid(combinedTrackedGrid, true, trackedGridPath, warnMe, promptBeforeOverwritingDelegate, saveGridShowWarningDelegate);
                        gkFieldTopicAdapter.FinalizeFileWrite(gridWritePath);
                        if (saveKMZ)
                        {
                            string trackedKmzPath = FilenameOperations.AppendToFilenameBeforeExtension(kmzWritePath.FullPath, ".Tracked");
                            TimeStamped.WriteLine(methodName + ": Save tracked KMZ to " + trackedKmzPath);
                            GrdToKml.SaveKMZ(dataContext, trackedGridPath, trackedKmzPath, utmZone, true, combinedGrid.ColorMap, cropPlantingHydrology.MapSupplementaryText, "", "");
                            gkFieldTopicAdapter.FinalizeFileWrite(kmzWritePath);
                        }
                        else
                        {
                            TimeStamped.WriteLine(methodName + ": Not saving KMZ per checkbox.");
                        }
                    }
                    else
                    {
                        TimeStamped.WriteLine(methodName + ": Tracked grid was not generated, so cannot consider saving.");
                    }
                }
                else
                {
                    TimeStamped.WriteLine(methodName + ": Field properties not requesting to save tracked soil moisture grid.");
                }

                result.Success = true;
                return (result, combinedGrid);
            }

            if (finalGridType == HydrologyFinalGridType.RootingDepth)
            {
                HydrologyMaps_Generator_Result result = null;
                // Root weights come from the days between the seed date and the calculation end,
                // and the crop type is fixed at Canola for every field. The four 30 cm bands,
                // 0–30, 30–60, 60–90 and 90–120 cm, are matched to the 12-, 24-, 36- and 48-inch
                // layers.
                double daysSinceSeeding = (farmingSeasonEndToUseInCalculation - cropPlantingHydrology.CropSeedDate).TotalDays;
                RootTotalDepth.getMaxRootDepth_cm(Helper.Crop.CropTypes.Canola, daysSinceSeeding);
                double fraction0To30 = RootTotalDepth.getFractionOfRootsBetweenXandYcmForCropTypeAndDays(0d, 30d, daysSinceSeeding, Helper.Crop.CropTypes.Canola);
                double fraction30To60 = RootTotalDepth.getFractionOfRootsBetweenXandYcmForCropTypeAndDays(30d, 60d, daysSinceSeeding, Helper.Crop.CropTypes.Canola);
                double fraction60To90 = RootTotalDepth.getFractionOfRootsBetweenXandYcmForCropTypeAndDays(60d, 90d, daysSinceSeeding, Helper.Crop.CropTypes.Canola);
                double fraction90To120 = RootTotalDepth.getFractionOfRootsBetweenXandYcmForCropTypeAndDays(90d, 120d, daysSinceSeeding, Helper.Crop.CropTypes.Canola);
                double fractionTotal = fraction0To30 + fraction30To60 + fraction60To90 + fraction90To120;
                // The band fractions are rescaled to sum to 1. For example, 0.4, 0.3, 0.2 and 0.05
                // total 0.95, giving a normaliser of about 1.0526 and weights of about 0.421,
                // 0.316, 0.211 and 0.053. If all four fractions are zero, the normaliser is
                // infinite and each weight becomes NaN.
                double normalizer = 1d / fractionTotal;
                fraction0To30 *= normalizer;
                fraction30To60 *= normalizer;
                fraction60To90 *= normalizer;
                fraction90To120 *= normalizer;

                List<DepthGrid> depthGrids = new List<DepthGrid>();
                depthGrids.Add(new DepthGrid("12 Inches Depth", fraction0To30));
                depthGrids.Add(new DepthGrid("24 Inches Depth", fraction30To60));
                depthGrids.Add(new DepthGrid("36 Inches Depth", fraction60To90));
                depthGrids.Add(new DepthGrid("48 Inches Depth", fraction90To120));

                // Each layer run must succeed, or its result is returned at once. A layer's
                // tracked grid is kept only when the field publishes tracked soil moisture, so the
                // combined tracked grid stays null otherwise.
                foreach (DepthGrid depthGrid in depthGrids)
                {
                    Grid trackedGrid = null;
                    (result, grid, trackedGrid) = ProcessRunCommandForNormalGrid(weatherDetails_Provider, progressUpdater, selectedHydrologyGrid, selectedGridSmoothing, field, fieldHydrology, cropPlanting, cropPlantingHydrology, farmingSeasonEndToUseInCalculation, gkFieldTopicAdapter, zoneMapPath, mmAvailableWaterLKGDT, mmAvailableWaterLKG, percentWaterUsedPerDay, percentAvailableWaterZone, fieldSoilPropertiesTable, depthGrid.Depth, farmingSeasonStart, farmingSeasonEnd, cancellationToken, mmToFloodGridFilename, soilMoisture__percentage);
                    if (!result.Success)
                    {
                        return (result, null);
                    }
                    depthGrid.Grid = grid;
                    if (fieldHydrology.PublishTrackedSoilMoisture)
                    {
                        depthGrid.TrackedGrid = trackedGrid;
                    }
                }

                Grid combinedGrid = null;
                Grid combinedTrackedGrid = null;
                (combinedGrid, combinedTrackedGrid) = DepthGrid_Manager.CombineDepthGrids(depthGrids, selectedHydrologyGrid.TotalGridOperation, selectedHydrologyGrid);
                // The weighted combination is always saved, and its KMZ is written only when
                // requested. Unlike the total branch, no unit conversion is applied to it.
                Grid_Manager.SaveGrid(combinedGrid, true, gridWritePath.FullPath, warnMe, promptBeforeOverwritingDelegate, saveGridShowWarningDelegate);
                gkFieldTopicAdapter.FinalizeFileWrite(gridWritePath);

                if (saveKMZ)
                {
                    GrdToKml.SaveKMZ(dataContext, gridWritePath.FullPath, kmzWritePath.FullPath, utmZone, true, combinedGrid.ColorMap, cropPlantingHydrology.MapSupplementaryText, "", "");
                    gkFieldTopicAdapter.FinalizeFileWrite(kmzWritePath);
                }

                logger.Error(TimeStamped.StringMessage(methodName + ": Checking if I should publish a tracked grid..."));
                if (fieldHydrology.PublishTrackedSoilMoisture)
                {
                    if (combinedTrackedGrid != null)
                    {
                        string trackedGridPath = FilenameOperations.AppendToFilenameBeforeExtension(gridWritePath.FullPath, ".Tracked");
                        Grid_Manager.SaveGrid(combinedTrackedGrid, true, trackedGridPath, warnMe, promptBeforeOverwritingDelegate, saveGridShowWarningDelegate);
                        gkFieldTopicAdapter.FinalizeFileWrite(gridWritePath);
                        if (saveKMZ)
                        {
                            string trackedKmzPath = FilenameOperations.AppendToFilenameBeforeExtension(kmzWritePath.FullPath, ".Tracked");
                            TimeStamped.WriteLine(methodName + ": Save tracked KMZ to " + trackedKmzPath);
                            GrdToKml.SaveKMZ(dataContext, trackedGridPath, trackedKmzPath, utmZone, true, combinedGrid.ColorMap, cropPlantingHydrology.MapSupplementaryText, "", "");
                            gkFieldTopicAdapter.FinalizeFileWrite(kmzWritePath);
                        }
                        else
                        {
                            TimeStamped.WriteLine(methodName + ": Not saving KMZ per checkbox.");
                        }
                    }
                    else
                    {
                        TimeStamped.WriteLine(methodName + ": Tracked grid was not generated, so cannot consider saving.");
                    }
                }
                else
                {
                    TimeStamped.WriteLine(methodName + ": Field properties not requesting to save tracked soil moisture grid.");
                }

                result.Success = true;
                TimeStamped.WriteLine(methodName + ": All done making requested grid. Returning.");
                return (result, combinedGrid);
            }

            // Reached only when finalGridType matches none of the three handled kinds. Because it
            // sits outside any try block, the exception propagates to the caller.
            throw new Exception("Not sure of the grid type in ProcessRunCommand().");
        }
    }
}
