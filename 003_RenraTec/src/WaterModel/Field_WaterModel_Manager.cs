/*
 * Generates hydrology grid and KMZ map files for one field. GenerateWaterMaps, an extension method
 * on IField, builds a fixed list of three dynamic grid types and works out a grid save path and a
 * KMZ save path for each. It then passes those paths to ProcessRunCommand2 together with fixed
 * depth, smoothing and usage settings. ProcessRunCommand2 forwards them, along with some null
 * arguments, to HydrologyMaps_Generator.ProcessGrid and logs the outcome. Before processing, a
 * grid that uses the percent-available-water date is given the field's last-known-good crop
 * intelligence data for the week. The method returns false only when the field's default zone map
 * path comes back empty; otherwise, once every grid has been tried, it returns true.
 */
using RenraTec.GIS;
using RenraTec.GIS.SurferGrid;
using RenraTec.Helper;
using RenraTec.Models;
using RenraTec.Models.FileSync;
using NLog;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace RenraTec.WaterModel
{
    /// <summary>
    /// Holds a region name with a latitude; the empty and NaN defaults are replaced by whatever the
    /// constructor receives.
    /// </summary>
    public class FieldTZ
    {
        public string region = string.Empty;
        public double latitude = double.NaN;

        public FieldTZ(string Region, double Latitude)
        {
            this.region = Region;
            this.latitude = Latitude;
        }
    }

    public static class Field_WaterModel_Manager
    {
        /// <summary>
        /// Each grid runs in its own try block, so one grid's failure does not stop the others. The
        /// boolean result only tells whether the zone map path was found, not whether any grid was
        /// produced.
        /// </summary>
        public static bool GenerateWaterMaps(this IField field,
            ICRDataContext dataContext, FileSyncTopicAdapter gkFieldTopicAdapter,
            WeatherDetails_Provider weatherDetails_Provider, CancellationToken cancellationToken, int utmZone,
            string mmToFloodGridFilename, IFieldHydrology fieldHydrology, ICropPlantingHydrology cph, DateTime TimeOfMapToBeGenerated,
            Logger logger, TimeSpan intervalBetweenMaps, bool regenerateAllSeasonQualeVexMaps)
        {
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Starting.");

            DateTime seedDate = cph.CropSeedDate;
            // Takes the calendar date of the map time and steps back one day, so a map time of
            // 14:30 gives midnight at the start of the previous day.
            DateTime percentAvailableWaterDateTime = new DateTime(TimeOfMapToBeGenerated.Year, TimeOfMapToBeGenerated.Month, TimeOfMapToBeGenerated.Day).AddDays(-1);
            // The hour of the map time, 0 to 23, is used as the zone number; the 14:30 example
            // gives 14.
            int percentAvailableWaterZone = TimeOfMapToBeGenerated.Hour;
            // These settings are the same for every grid in this run: 12 inch depth, the 0.414
            // value, the Total final grid and 9x9 smoothing. The strings are passed on unchanged
            // to the map generator.
            string selectedHydrologyDepthInInches = "12 Inches Depth";
            double percentWaterUsedPerDay = 0.414;
            HydrologyFinalGridType hydrologyFinalGridType = HydrologyFinalGridType.Total;
            string selectedGridSmoothing = "Smooth 9x9 grid";

            // Grids are processed in this order. Of the three, only the days-until-wilting-point
            // type sets UsesPercentAvailableWaterDate, so only that type takes the branch that
            // fetches last-known-good weekly data.
            List<HydrologyGridType> hydrologyGrids = new List<HydrologyGridType>();
            hydrologyGrids.Add(new HydrologyGridType_Dynamic_Volumetric_Water_Content_At_Time__mm());
            hydrologyGrids.Add(new HydrologyGridType_Dynamic_PlantAvailableWaterAtFieldCapacityAtTime_mm());
            hydrologyGrids.Add(new HydrologyGridType_Dynamic_DaysUntilWiltingPointAssumingFullFieldCapacity_Days());

            string fieldMapgridRelativePath = gkFieldTopicAdapter.GetDefaultSybebexMapGridRelativePath();

            // Only an exact empty string stops the run here, before any grid is attempted; nothing
            // is generated and the caller gets false.
            if (fieldMapgridRelativePath == "")
            {
                string msg = "Field_WaterModel_Manager-->GenerateWaterMaps Could not find zone map for field " + field.FieldName;
                logger.Error(msg);
                return false;
            }

            // This method never changes these values after setting them. Every grid receives the
            // NaN and int.MinValue values. Grids outside the percent-available-water branch also
            // receive DateTime.MinValue and 0 in the positions where that branch passes the
            // last-known-good time and amount.
            double selectedPercentAvailableWater = double.NaN;
            int selectedAvailableWaterSoilsGridSquare = int.MinValue;
            DateTime selectedDateTime = DateTime.MinValue;
            double precipmm = 0;

            // The soil properties table is read once, and the same instance is handed to every
            // grid.
            FieldSoilPropertiesTable fieldSoilPropertiesTable = field.FieldSoilProperties().FieldSoilPropertiesTable;
            foreach (var selectedHydrologyGrid in hydrologyGrids)
            {
                try
                {
                    string hydrologyGridSavePath = "";
                    string hydrologyKMZSavePath = "";
                    // Any exception while deriving the file names is turned into empty paths, so
                    // the checks below log it as a missing path instead of ending the run.
                    try
                    {
                        hydrologyGridSavePath = HydrologyMaps_Generator.CalculateHydrologyGridFileName(selectedHydrologyGrid, hydrologyFinalGridType, percentAvailableWaterDateTime, percentAvailableWaterZone, selectedHydrologyDepthInInches);
                        hydrologyKMZSavePath = HydrologyMaps_Generator.CalculateHydrologyKMZFileNameFromGridFilePath(hydrologyGridSavePath);
                    }
                    catch (Exception)
                    {
                        hydrologyGridSavePath = string.Empty;
                        hydrologyKMZSavePath = string.Empty;
                    }

                    // Both paths are checked before skipping, so a grid missing both gets two log
                    // entries. A grid with either error is skipped with continue and produces no
                    // files.
                    bool error = false;
                    if (hydrologyGridSavePath == string.Empty)
                    {
                        string msg = "Error OEvZh55ERjXtu3sMJ8: GenerateWaterMaps: hydrologyGridSavePath not defined - don't know where to save for the grid named "
                            + selectedHydrologyGrid.Title
                            + ".";
                        logger.Error(msg);
                        error = true;
                    }
                    if (hydrologyKMZSavePath == string.Empty)
                    {
                        string msg = "Error mTLn5YC97jP22q2dqd: GenerateWaterMaps: hydrologyKMZSavePath not defined - don't know where to save for the grid named "
                            + selectedHydrologyGrid.Title
                            + ".";
                        logger.Error(msg);
                        error = true;
                    }
                    if (error)
                        continue;

                    if (selectedHydrologyGrid.UsesPercentAvailableWaterDate)
                    {
                        // Weekly data is requested for Helper.Date.StartOfWeek of the map time,
                        // with Monday as the first day. It is fetched again for every grid that
                        // takes this branch.
                        DateTime StartOfWeek = Helper.Date.StartOfWeek(TimeOfMapToBeGenerated, DayOfWeek.Monday);
                        CI_LastKnownGood lkgCIData = weatherDetails_Provider.GetLKGCropIntelligenceData(field, StartOfWeek);
                        if (!ProcessRunCommand2(cancellationToken, dataContext, weatherDetails_Provider, field,
                            gkFieldTopicAdapter, selectedHydrologyGrid, hydrologyFinalGridType, hydrologyGridSavePath,
                            hydrologyKMZSavePath,
                            selectedHydrologyDepthInInches, selectedGridSmoothing,
                            TimeOfMapToBeGenerated, lkgCIData.mmAvailableWaterLKGDT, lkgCIData.mmAvailableWaterLKG, utmZone, seedDate,
                            percentAvailableWaterDateTime, percentAvailableWaterZone, fieldMapgridRelativePath,
                            selectedPercentAvailableWater, selectedAvailableWaterSoilsGridSquare, fieldSoilPropertiesTable,
                            mmToFloodGridFilename, fieldHydrology.IncorporateTemporalDepressions, percentWaterUsedPerDay).Success)
                        {
                            string msg = "Error z8236KC5F95H2kia564f: ProcessAutoRunCommand Hiccup for grid " + selectedHydrologyGrid.Title + " for time " + TimeOfMapToBeGenerated.ToString() + ".";
                            logger.Error(msg);
                            // This exception, like the one in the other branch, is caught by the
                            // empty catch at the end of the loop body. It therefore only ends the
                            // current grid, after the error has already been logged.
                            throw new Exception(msg);
                        }
                        string.Concat(string.Format("HydrologyGrid.UsesPercentAvailableWaterDate Field {0} ({1}) {2} ", field.FieldName, field.FieldID, selectedHydrologyGrid.Title),
                                       "Made successfully for time ",
                                       TimeOfMapToBeGenerated.ToString(),
                                       ".");
                    }
                    else
                    {
                        HydrologyMaps_Generator_Result rslt = ProcessRunCommand2(cancellationToken, dataContext,
                            weatherDetails_Provider, field,
                            gkFieldTopicAdapter, selectedHydrologyGrid, hydrologyFinalGridType, hydrologyGridSavePath,
                            hydrologyKMZSavePath,
                            selectedHydrologyDepthInInches, selectedGridSmoothing,
                            TimeOfMapToBeGenerated, selectedDateTime, precipmm, utmZone, seedDate,
                            percentAvailableWaterDateTime, percentAvailableWaterZone, fieldMapgridRelativePath,
                            selectedPercentAvailableWater, selectedAvailableWaterSoilsGridSquare, fieldSoilPropertiesTable,
                            mmToFloodGridFilename, fieldHydrology.IncorporateTemporalDepressions, percentWaterUsedPerDay);
                        if (!rslt.Success)
                        {
                            string msg = "Error y8BU5M5tGY8y8QB9gf2L: CreateMultipleGrids: Something went wrong processing the grid named " + selectedHydrologyGrid + " at time " + TimeOfMapToBeGenerated.ToString() + ".";
                            if (rslt != null && rslt.ErrorsAndWarnings != null)
                            {
                                // Appends each error or warning with a one-based number. Two
                                // messages give text ending in a blank line, Error 1:, the first
                                // message, a blank line, Error 2:, and then the second message.
                                for (int i = 0; i < rslt.ErrorsAndWarnings.Count; i++)
                                {
                                    msg += string.Format("\n\nError {0}:\n", i + 1);
                                    msg += rslt.ErrorsAndWarnings[i].Message;
                                }
                            }
                            logger.Error(msg);
                            throw new Exception(msg);
                        }
                        string.Format("Field {0} ({1}) {2} Made successfully for {3}.",
                            field.FieldName, field.FieldID, selectedHydrologyGrid.Title, TimeOfMapToBeGenerated.ToString());
                    }
                }
                catch (Exception)
                {
                }
            }
            // Reached whenever the zone map path exists, whatever happened to the individual
            // grids.
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Returning true.");
            return true; //Successfully Completed.
        }

        /// <summary>
        /// Runs ProcessGrid for one grid with runSilently false and with both the water map and the
        /// soil depth map switched on. It logs the combined error and warning text and returns the
        /// result part of ProcessGrid's tuple unchanged.
        /// </summary>
        private static HydrologyMaps_Generator_Result ProcessRunCommand2(
            CancellationToken cancellationToken,
            ICRDataContext dataContext,
            WeatherDetails_Provider weatherDetails_Provider,
            IField field,
            FileSyncTopicAdapter gkFieldTopicAdapter,
            HydrologyGridType selectedHydrologyGrid, HydrologyFinalGridType finalGridType, string hydrologyGridSavePath, string hydrologyKMZSavePath, string selectedHydrologyDepthInInches, string selectedGridSmoothing, DateTime selectedDateTime,
            DateTime mmAvailableWaterLKGDT, double mmAvailableWaterLKG, int utmZone, DateTime farmingSeasonStart, DateTime farmingSeasonEnd, int farmingSeasonEndHour, string zoneMapPath, double percentWaterUsedPerDay, int percentAvailableWaterZone,
            FieldSoilPropertiesTable fieldSoilPropertiesTable, string mmToFloodGridFilename, bool doINeedToApplyTemporalDepressions, double soilMoisture__percentage)
        {
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Starting.");
            bool runSilently = false;
            bool shouldIGenerateSoilDepthMap = true;
            bool shouldIGenerateWaterMap = true;

            // Combines the date of farmingSeasonEnd with farmingSeasonEndHour as the hour and
            // drops the original time of day; a date with hour 14 gives 14:00:00 that day. An hour
            // outside 0 to 23 makes the DateTime constructor throw ArgumentOutOfRangeException.
            DateTime farmingSeasonEndHour2 = new DateTime(farmingSeasonEnd.Year, farmingSeasonEnd.Month, farmingSeasonEnd.Day, farmingSeasonEndHour, 0, 0);

            (var processGridResult, Grid hydrologyGridCorrectPath) = HydrologyMaps_Generator.ProcessGrid(
                cancellationToken, weatherDetails_Provider, null, dataContext, utmZone, gkFieldTopicAdapter,
                shouldIGenerateWaterMap, hydrologyGridSavePath, shouldIGenerateSoilDepthMap, hydrologyKMZSavePath, runSilently,
                field,
                farmingSeasonEndHour2, zoneMapPath, mmAvailableWaterLKGDT, mmAvailableWaterLKG, selectedDateTime, percentWaterUsedPerDay,
                percentAvailableWaterZone, selectedHydrologyGrid, selectedGridSmoothing,
                farmingSeasonStart, farmingSeasonEnd, finalGridType, selectedHydrologyDepthInInches,
                fieldSoilPropertiesTable, null, null, mmToFloodGridFilename, soilMoisture__percentage);

            string errorMessage = string.Empty;
            // Joins every message with a leading space, so messages a and b give " a b". This text
            // is used only in the log line below.
            foreach (var error in processGridResult.ErrorsAndWarnings)
            {
                errorMessage = errorMessage + " " + error.Message;
            }
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": " + string.Format("Returning with processGridResult value ({0}) - {1}.", processGridResult.Success, errorMessage));

            return processGridResult;
        }
    }
}
