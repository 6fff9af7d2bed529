/*
 * Turns rows of a soil-test lab file into ISoilTest values, reduces sample-depth text to a start,
 * end and unit, and picks display formats for nutrient readings. A header dictionary keyed by
 * normalized column names maps file columns to SoilTestDBColumn values. Each row, already split
 * into strings, is then copied cell by cell through SetNutrients or the validating
 * TrySetNutrients, and both send every cell through the one switch in SetNutrient. Depth handling
 * is layered: SplitSoilTestSampleDepth turns the text into tokens and a unit,
 * TryParseSoilTestSampleDepth turns the tokens into numbers, and the public depth methods add
 * fallbacks, unit conversion or formatting on top. DetermineNutrientDisplayFormat yields a format
 * name, and FormatNutrientValue then applies it.
 */
using RenraTec.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace RenraTec.Models
{
    public static class SoilTestHelper
    {
        /// <summary>
        /// Calls the delegate once and keys each header by its normalized name. Dictionary.Add
        /// throws ArgumentException when two headers normalize to the same key; for example
        /// "pH_Buffer" and "ph-buffer" both become "phbuffer".
        /// </summary>
        public static Dictionary<string, SoilTestDBColumn> GetHeadersDictionary(Func<SoilTestFormatColumnHeader[]> getHeaders)
        {
            var result = new Dictionary<string, SoilTestDBColumn>();
            var headers = getHeaders();

            foreach (var header in headers)
            {
                result.Add(GetInvariantColumnName(header.ColumnName), header.SoilTestDBColumn);
            }
            return result;
        }

        /// <summary>
        /// Copies every mapped cell without any checks. Each header's ColumnInFile must be a valid
        /// index into soilTestItems, or the array access throws. Trace values such as "&lt;0.5" are
        /// stored as written.
        /// </summary>
        public static void SetNutrients(ISoilTest soilTest, List<SoilTestFormatColumnHeader> columnHeaderList, string[] soilTestItems)
        {
            foreach (var columnHeader in columnHeaderList)
            {
                SoilTestDBColumn soilTestDBColumn = columnHeader.SoilTestDBColumn;
                string columnValue = soilTestItems[columnHeader.ColumnInFile];
                SetNutrient(soilTest, soilTestDBColumn, columnValue);
            }
        }

        /// <summary>
        /// Validating copy. It returns false at the first numeric column whose cell is not a
        /// number. Columns handled before that point stay assigned, so on false the soil test may
        /// be partly filled. For example, with headers for P then K and cells "12" and "n/a", P
        /// becomes "12", K is left untouched and the method returns false.
        /// </summary>
        public static bool TrySetNutrients(ISoilTest soilTest, List<SoilTestFormatColumnHeader> columnHeaderList, string[] soilTestItems)
        {
            bool success = true;

            foreach (var columnHeader in columnHeaderList)
            {
                SoilTestDBColumn soilTestDBColumn = columnHeader.SoilTestDBColumn;
                string columnValue = soilTestItems[columnHeader.ColumnInFile];
                bool columnIsNumeric = false;

                // A below-detection reading such as "<0.5" is stored as "0". The original text is
                // lost for that column.
                if (IsTrace(columnValue))
                {
                    columnValue = "0";
                }

                // Blank or whitespace cells count as numeric, so missing readings pass validation
                // and are stored as they are. double.TryParse uses the current culture, so the
                // accepted decimal separator follows the thread's culture.
                if (string.IsNullOrWhiteSpace(columnValue) || double.TryParse(columnValue, out _))
                {
                    columnIsNumeric = true;
                }

                // Text columns such as LabNumber or Texture skip this check, so any content is
                // accepted for them.
                if (IsColumnTypeNumeric(columnHeader) && !columnIsNumeric)
                {
                    success = false;
                    break;
                }

                SetNutrient(soilTest, soilTestDBColumn, columnValue);
            }
            return success;
        }

        /// <summary>
        /// A value is a trace reading only when it starts with "&lt;" and has no "&gt;" anywhere in
        /// it. "&lt;5" qualifies but "&lt;5&gt;" does not. A null value throws at IndexOf.
        /// </summary>
        private static bool IsTrace(string value)
        {
            bool isTrace = false;

            if (value.IndexOf("<") == 0 && value.IndexOf(">") == -1)
            {
                isTrace = true;
            }

            return isTrace;
        }

        /// <summary>
        /// Assigns the cell text to the ISoilTest property that matches the column. Every case
        /// stores the string as it is, except SoilTestImportID, which is parsed into a Guid. Enum
        /// values with no case here, plus NotImported and SampleName, change nothing.
        /// </summary>
        private static void SetNutrient(ISoilTest soilTest, SoilTestDBColumn soilTestDBColumn, string columnValue)
        {
            switch (soilTestDBColumn)
            {
                case SoilTestDBColumn.LabNumber:
                    soilTest.LabNumber = columnValue;
                    break;

                case SoilTestDBColumn.OMPercent:
                    soilTest.OMPercent = columnValue;
                    break;

                case SoilTestDBColumn.P:
                    soilTest.P = columnValue;
                    break;

                case SoilTestDBColumn.pH:
                    soilTest.pH = columnValue;
                    break;

                case SoilTestDBColumn.pH_Buffer:
                    soilTest.pH_Buffer = columnValue;
                    break;

                // Some enum names differ from the property they fill: N03 sets NO3, Mo sets
                // Mo_ppm, and Cobalt, Chromium, Nickel and Lead set Co, Cr, Ni and Pb. Keep the
                // pairs in step when renaming either side.
                case SoilTestDBColumn.N03:
                    soilTest.NO3 = columnValue;
                    break;

                case SoilTestDBColumn.N03SubSoil:
                    soilTest.NO3SubSoil = columnValue;
                    break;

                case SoilTestDBColumn.K:
                    soilTest.K = columnValue;
                    break;

                case SoilTestDBColumn.Cu:
                    soilTest.Cu = columnValue;
                    break;

                case SoilTestDBColumn.B:
                    soilTest.B = columnValue;
                    break;

                case SoilTestDBColumn.Mn:
                    soilTest.Mn = columnValue;
                    break;

                case SoilTestDBColumn.Zn:
                    soilTest.Zn = columnValue;
                    break;

                case SoilTestDBColumn.S:
                    soilTest.S = columnValue;
                    break;

                case SoilTestDBColumn.S_SubSoil_ppm:
                    soilTest.S_SubSoil_ppm = columnValue;
                    break;

                case SoilTestDBColumn.Cl:
                    soilTest.Cl = columnValue;
                    break;

                case SoilTestDBColumn.Salinity:
                    soilTest.Salinity = columnValue;
                    break;

                case SoilTestDBColumn.SalinitySubSoil:
                    soilTest.SalinitySubSoil = columnValue;
                    break;

                case SoilTestDBColumn.Texture:
                    soilTest.Texture = columnValue;
                    break;

                case SoilTestDBColumn.P_Olsen:
                    soilTest.P_Olsen = columnValue;
                    break;

                case SoilTestDBColumn.Magnesium_ppm:
                    soilTest.Magnesium_ppm = columnValue;
                    break;

                case SoilTestDBColumn.Calcium_ppm:
                    soilTest.Calcium_ppm = columnValue;
                    break;

                case SoilTestDBColumn.Iron_ppm:
                    soilTest.Iron_ppm = columnValue;
                    break;

                case SoilTestDBColumn.Na_ppm:
                    soilTest.Na_ppm = columnValue;
                    break;

                case SoilTestDBColumn.Mg_Percent:
                    soilTest.Mg_Percent = columnValue;
                    break;

                case SoilTestDBColumn.Ca_Percent:
                    soilTest.Ca_Percent = columnValue;
                    break;

                case SoilTestDBColumn.Na_Percent:
                    soilTest.Na_Percent = columnValue;
                    break;

                case SoilTestDBColumn.K_Percent:
                    soilTest.K_Percent = columnValue;
                    break;

                case SoilTestDBColumn.CEC:
                    soilTest.CEC = columnValue;
                    break;

                case SoilTestDBColumn.BrayP1_ppm:
                    soilTest.BrayP1_ppm = columnValue;
                    break;

                case SoilTestDBColumn.Aluminum_ppm:
                    soilTest.Aluminum_ppm = columnValue;
                    break;

                case SoilTestDBColumn.Mo:
                    soilTest.Mo_ppm = columnValue;
                    break;

                case SoilTestDBColumn.P_SaturationPercent:
                    soilTest.P_SaturationPercent = columnValue;
                    break;

                case SoilTestDBColumn.H_Percent:
                    soilTest.H_Percent = columnValue;
                    break;

                case SoilTestDBColumn.KperMg:
                    soilTest.KperMg = columnValue;
                    break;

                case SoilTestDBColumn.NO3_0_6:
                    soilTest.NO3_0_6 = columnValue;
                    break;

                case SoilTestDBColumn.NO3_6_24:
                    soilTest.NO3_6_24 = columnValue;
                    break;

                case SoilTestDBColumn.Total_N:
                    soilTest.Total_N = columnValue;
                    break;

                case SoilTestDBColumn.VAST:
                    soilTest.VAST = columnValue;
                    break;

                case SoilTestDBColumn.SLAN:
                    soilTest.SLAN = columnValue;
                    break;

                case SoilTestDBColumn.ExcessLime:
                    soilTest.ExcessLime = columnValue;
                    break;

                case SoilTestDBColumn.PH_Subsoil:
                    soilTest.PH_SubSoil = columnValue;
                    break;

                case SoilTestDBColumn.Solvita:
                    soilTest.Solvita = columnValue;
                    break;

                case SoilTestDBColumn.H2O_Nitrate:
                    soilTest.H2O_Nitrate = columnValue;
                    break;

                case SoilTestDBColumn.H2O_Ammoniacal:
                    soilTest.H2O_Ammoniacal = columnValue;
                    break;

                case SoilTestDBColumn.CN_Ratio:
                    soilTest.CN_Ratio = columnValue;
                    break;

                case SoilTestDBColumn.Organic_N_WEON:
                    soilTest.Organic_N_WEON = columnValue;
                    break;

                case SoilTestDBColumn.Inorganic_N:
                    soilTest.Inorganic_N = columnValue;
                    break;

                case SoilTestDBColumn.MacWEON:
                    soilTest.MacWEON = columnValue;
                    break;

                case SoilTestDBColumn.WEOC:
                    soilTest.WEOC = columnValue;
                    break;

                case SoilTestDBColumn.Total_Est_N_Release:
                    soilTest.Total_Est_N_Release = columnValue;
                    break;

                case SoilTestDBColumn.Total_P_H3A:
                    soilTest.Total_P_H3A = columnValue;
                    break;

                case SoilTestDBColumn.Inorganic_P_H3A:
                    soilTest.Inorganic_P_H3A = columnValue;
                    break;

                case SoilTestDBColumn.Organic_P_H3A:
                    soilTest.Organic_P_H3A = columnValue;
                    break;

                case SoilTestDBColumn.Available_P2O5:
                    soilTest.Available_P2O5 = columnValue;
                    break;

                case SoilTestDBColumn.K_H3A:
                    soilTest.K_H3A = columnValue;
                    break;

                case SoilTestDBColumn.Ca_H3A:
                    soilTest.Ca_H3A = columnValue;
                    break;

                case SoilTestDBColumn.Ca_Sat:
                    soilTest.Ca_Sat = columnValue;
                    break;

                case SoilTestDBColumn.Fe_H3A:
                    soilTest.Fe_H3A = columnValue;
                    break;

                case SoilTestDBColumn.Al_H3A:
                    soilTest.Al_H3A = columnValue;
                    break;

                case SoilTestDBColumn.Fe_And_Al_Factor:
                    soilTest.Fe_and_Al_Factor = columnValue;
                    break;

                case SoilTestDBColumn.CropStage:
                    soilTest.CropStage = columnValue;
                    break;

                case SoilTestDBColumn.ZoneID:
                    soilTest.ZoneID = columnValue;
                    break;

                case SoilTestDBColumn.LayerID:
                    soilTest.LayerID = columnValue;
                    break;

                case SoilTestDBColumn.SampleID:
                    soilTest.SampleID = columnValue;
                    break;

                case SoilTestDBColumn.TestPackage:
                    soilTest.TestPackage = columnValue;
                    break;

                case SoilTestDBColumn.TestUnits:
                    soilTest.Test_Units = columnValue;
                    break;

                case SoilTestDBColumn.SampleDepth:
                    soilTest.SampleDepth = columnValue;
                    break;

                case SoilTestDBColumn.SoilTestImportID:
                    Guid soilTestImportID = Guid.Empty;
                    // When the text is not a valid Guid, TryParse sets the out value to
                    // Guid.Empty, so an unreadable import ID is stored as Guid.Empty and no error
                    // is raised.
                    Guid.TryParse(columnValue, out soilTestImportID);
                    soilTest.SoilTestImportID = soilTestImportID;
                    break;

                case SoilTestDBColumn.Clay_Percent:
                    soilTest.Clay_Percent = columnValue;
                    break;

                case SoilTestDBColumn.Exch_Acid_KCl:
                    soilTest.Exch_Acid_KCl = columnValue;
                    break;

                case SoilTestDBColumn.Acid_Sat:
                    soilTest.Acid_Sat = columnValue;
                    break;

                case SoilTestDBColumn.Ca_Colon_Mg:
                    soilTest.Ca_Colon_Mg = columnValue;
                    break;

                case SoilTestDBColumn.Ca_Plus_Mg_Over_K:
                    soilTest.Ca_Plus_Mg_Over_K = columnValue;
                    break;

                case SoilTestDBColumn.Mg_Colon_K:
                    soilTest.Mg_Colon_K = columnValue;
                    break;

                case SoilTestDBColumn.S_Value:
                    soilTest.S_Value = columnValue;
                    break;

                case SoilTestDBColumn.Na_Colon_K:
                    soilTest.Na_Colon_K = columnValue;
                    break;

                case SoilTestDBColumn.Density:
                    soilTest.Density = columnValue;
                    break;

                case SoilTestDBColumn.S_ppm:
                    soilTest.S_ppm = columnValue;
                    break;

                case SoilTestDBColumn.Cl_ppm:
                    soilTest.Cl_ppm = columnValue;
                    break;

                case SoilTestDBColumn.S_SubSoil_lb:
                    soilTest.S_SubSoil_lb = columnValue;
                    break;

                case SoilTestDBColumn.Sand_Percent:
                    soilTest.Sand_Percent = columnValue;
                    break;

                case SoilTestDBColumn.Silt_Percent:
                    soilTest.Silt_Percent = columnValue;
                    break;

                case SoilTestDBColumn.Gravel_Percent:
                    soilTest.Gravel_Percent = columnValue;
                    break;

                case SoilTestDBColumn.P_Percent_Rate:
                    soilTest.P_Percent_Rate = columnValue;
                    break;

                case SoilTestDBColumn.Al_Percent:
                    soilTest.Al_Percent = columnValue;
                    break;

                case SoilTestDBColumn.Al_Percent_Rate:
                    soilTest.Al_Percent_Rate = columnValue;
                    break;

                case SoilTestDBColumn.Gfi:
                    soilTest.Gfi = columnValue;
                    break;

                case SoilTestDBColumn.P_Kelowna:
                    soilTest.P_Kelowna = columnValue;
                    break;

                case SoilTestDBColumn.P_Mehlich_3:
                    soilTest.P_Mehlich_3 = columnValue;
                    break;

                case SoilTestDBColumn.Cobalt:
                    soilTest.Co = columnValue;
                    break;

                case SoilTestDBColumn.Chromium:
                    soilTest.Cr = columnValue;
                    break;

                case SoilTestDBColumn.Nickel:
                    soilTest.Ni = columnValue;
                    break;

                case SoilTestDBColumn.Lead:
                    soilTest.Pb = columnValue;
                    break;

                case SoilTestDBColumn.WETK:
                    soilTest.WETK = columnValue;
                    break;

                case SoilTestDBColumn.BrayP2_ppm:
                    soilTest.BrayP2_ppm = columnValue;
                    break;

                case SoilTestDBColumn.Silicon_Supplementary:
                    soilTest.Silicon_Supplementary = columnValue;
                    break;

                case SoilTestDBColumn.Clay_MIR:
                    soilTest.Clay_MIR = columnValue;
                    break;

                case SoilTestDBColumn.OM_MIR:
                    soilTest.OM_MIR = columnValue;
                    break;

                case SoilTestDBColumn.N_Category:
                    soilTest.N_Category = columnValue;
                    break;

                case SoilTestDBColumn.N_Volatilization:
                    soilTest.N_Volatilization = columnValue;
                    break;

                case SoilTestDBColumn.Reserve_K:
                    soilTest.Reserve_K = columnValue;
                    break;

                case SoilTestDBColumn.Yield_Target:
                    soilTest.Yield_Target = columnValue;
                    break;

                case SoilTestDBColumn.Crop:
                    soilTest.Crop = columnValue;
                    break;

                case SoilTestDBColumn.Recommended_N:
                    soilTest.Recommended_N = columnValue;
                    break;

                case SoilTestDBColumn.Recommended_P:
                    soilTest.Recommended_P = columnValue;
                    break;

                case SoilTestDBColumn.Recommended_K:
                    soilTest.Recommended_K = columnValue;
                    break;

                case SoilTestDBColumn.Recommended_Lime:
                    soilTest.Recommended_Lime = columnValue;
                    break;

                case SoilTestDBColumn.Recommended_Lime_Type:
                    soilTest.Recommended_Lime_Type = columnValue;
                    break;

                case SoilTestDBColumn.Recommended_Zn:
                    soilTest.Recommended_Zn = columnValue;
                    break;

                case SoilTestDBColumn.Recommended_S:
                    soilTest.Recommended_S = columnValue;
                    break;

                case SoilTestDBColumn.SamplingDate:
                    soilTest.Sampling_Date = columnValue;
                    break;

                case SoilTestDBColumn.pH_CaCl2:
                    soilTest.PH_CaCl2 = columnValue;
                    break;

                case SoilTestDBColumn.Organic_Carbon:
                    soilTest.Organic_Carbon = columnValue;
                    break;

                case SoilTestDBColumn.Texture2:
                    soilTest.Texture2 = columnValue;
                    break;

                case SoilTestDBColumn.NH4:
                    soilTest.NH4 = columnValue;
                    break;

                case SoilTestDBColumn.P_Colwell:
                    soilTest.P_Colwell = columnValue;
                    break;

                case SoilTestDBColumn.PBI_PCol:
                    soilTest.PBI_PCol = columnValue;
                    break;

                case SoilTestDBColumn.Ca_cmol:
                    soilTest.Ca_cmol = columnValue;
                    break;

                case SoilTestDBColumn.Mg_cmol:
                    soilTest.Mg_cmol = columnValue;
                    break;

                case SoilTestDBColumn.K_cmol:
                    soilTest.K_cmol = columnValue;
                    break;

                case SoilTestDBColumn.Na_cmol:
                    soilTest.Na_cmol = columnValue;
                    break;

                case SoilTestDBColumn.GTRI:
                    soilTest.GTRI = columnValue;
                    break;

                case SoilTestDBColumn.ECR:
                    soilTest.ECR = columnValue;
                    break;

                case SoilTestDBColumn.Exchangeable_Acidity:
                    soilTest.Exchangeable_Acidity = columnValue;
                    break;

                case SoilTestDBColumn.Exchangeable_Al:
                    soilTest.Exchangeable_Al = columnValue;
                    break;

                case SoilTestDBColumn.Exchangeable_H:
                    soilTest.Exchangeable_H = columnValue;
                    break;

                case SoilTestDBColumn.ECE:
                    soilTest.ECE = columnValue;
                    break;

                case SoilTestDBColumn.TDS:
                    soilTest.TDS = columnValue;
                    break;

                // These columns carry no value for the soil test itself; sample names are matched
                // separately through SampleNameMatch.
                case SoilTestDBColumn.NotImported:
                    break;

                case SoilTestDBColumn.SampleName:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Lists the columns whose cells may hold free text. Any column not listed here falls to
        /// the default and is treated as numeric. A new text column therefore has to be added to
        /// this list, or TrySetNutrients will reject rows whose cell for it is not a number.
        /// </summary>
        private static bool IsColumnTypeNumeric(SoilTestFormatColumnHeader columnHeader)
        {
            bool result;
            switch (columnHeader.SoilTestDBColumn)
            {
                case SoilTestDBColumn.NotImported:
                case SoilTestDBColumn.SampleName:
                case SoilTestDBColumn.LabNumber:
                case SoilTestDBColumn.Texture:
                case SoilTestDBColumn.CropStage:
                case SoilTestDBColumn.ZoneID:
                case SoilTestDBColumn.LayerID:
                case SoilTestDBColumn.SampleID:
                case SoilTestDBColumn.TestPackage:
                case SoilTestDBColumn.SoilTestImportID:
                case SoilTestDBColumn.TestUnits:
                case SoilTestDBColumn.SampleDepth:
                case SoilTestDBColumn.Crop:
                case SoilTestDBColumn.Recommended_Lime_Type:
                case SoilTestDBColumn.Recommended_Zn:
                case SoilTestDBColumn.Recommended_S:
                case SoilTestDBColumn.SamplingDate:
                case SoilTestDBColumn.Texture2:
                    result = false;
                    break;
                default:
                    result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Appends the value first, so Count - 1 is its index, and the new header's ColumnInFile
        /// points at it. For example, with three values already present the new value lands at
        /// index 3. Both lists must grow only through this method to stay aligned, so that
        /// SetNutrients can later read them as a row.
        /// </summary>
        public static void AddResult(SoilTestDBColumn translation, string element, string value, List<SoilTestFormatColumnHeader> columnHeaders, List<string> columnValues)
        {
            columnValues.Add(value);
            columnHeaders.Add(new SoilTestFormatColumnHeader(element, translation, columnValues.Count - 1));
        }

        /// <summary>
        /// Lowercases the name and removes underscores and hyphens but keeps spaces. For example,
        /// "Ca_H3A" becomes "cah3a" and "NO3-0-6" becomes "no306". A null name throws.
        /// </summary>
        public static string GetInvariantColumnName(string columnName)
        {
            return columnName.ToLowerInvariant().Replace("_", string.Empty).Replace("-", string.Empty);
        }

        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Starts from the default start, end, unit and text, and replaces the numbers with parsed
        /// ones when originalSampleDepth reads cleanly. A parse failure appends a note and keeps
        /// the numeric defaults. Notes are appended to errorMessage with a " | " separator. The
        /// final check covers whichever numbers are in effect, so defaultSampleDepth is returned as
        /// it is only when those numbers are invalid. Otherwise the result is rebuilt, for example
        /// "0-6 in".
        /// </summary>
        public static void GetFormattedSoilTestSampleDepth(string originalSampleDepth, long defaultStart, long defaultEnd, string defaultUnit, string defaultSampleDepth, out string formattedSampleDepth, ref string errorMessage)
        {
            long start = defaultStart;
            long end = defaultEnd;
            string unit = defaultUnit;
            formattedSampleDepth = defaultSampleDepth;

            if (!string.IsNullOrWhiteSpace(originalSampleDepth))
            {
                long parsedStart;
                long parsedEnd;
                string parsedUnit;
                if (TryParseSoilTestSampleDepth(originalSampleDepth, defaultUnit, out parsedStart, out parsedEnd, out parsedUnit))
                {
                    start = parsedStart;
                    end = parsedEnd;
                    unit = parsedUnit;
                }
                else
                {
                    errorMessage = errorMessage + " | " + "Invalid soil test sample depth: " + originalSampleDepth;
                }
            }

            // The range is kept only when the unit is not blank, start is at least 0, end is at
            // least 1 and end is greater than start. A default of 0-0, for instance, fails here
            // and yields the default text plus a note.
            if (string.IsNullOrWhiteSpace(unit) || ((start < 0) || (end < 1) || (end <= start)))
            {
                errorMessage = errorMessage + " | " + "Default sample depth used. Company and/or farm settings need updating";
            }
            else
            {
                formattedSampleDepth = CreateFormattedSampleDepth(start, end, unit);
            }
        }

        /// <summary>
        /// Parses with "in" as the default unit, so the unit that comes back is either "in" or
        /// "cm". Centimetres are divided by 2.54; "0-15 cm" gives 0 to about 5.91 inches. Text that
        /// does not parse falls back to the defaults. A null sampleDepth throws during the Trim in
        /// the split step.
        /// </summary>
        public static (double start, double end) GetSampleDepthInInches(string sampleDepth, double defaultTopSoilEndInInches = 8, double defaultSubSoilEndInInches = 24)
        {
            double start;
            double end;

            long startLong;
            long endLong;
            string inchesOrCentimeters;
            if (TryParseSoilTestSampleDepth(sampleDepth, "in", out startLong, out endLong, out inchesOrCentimeters))
            {
                start = startLong;
                end = endLong;

                if (inchesOrCentimeters == "cm")
                {
                    start = (double)startLong / 2.54;
                    end = (double)endLong / 2.54;
                }
            }
            else
            {
                // Only the exact word "sub-soil", in any case and with surrounding spaces, maps to
                // the subsoil band, which is 8 to 24 inches with the default arguments. Any other
                // unreadable text is treated as topsoil from 0 to the topsoil end.
                if (sampleDepth.Trim().ToLowerInvariant() == "sub-soil")
                {
                    start = defaultTopSoilEndInInches;
                    end = defaultSubSoilEndInInches;
                }
                else
                {
                    start = 0;
                    end = defaultTopSoilEndInInches;
                }
            }
            return (start, end);
        }

        /// <summary>
        /// Same fallback rules as GetSampleDepthInInches, but the numbers stay in whatever unit was
        /// found and no conversion is done. The unit returned is defaultUnit unless the text marks
        /// inches or centimetres. A blank defaultUnit still becomes "in" when parsing succeeds.
        /// </summary>
        public static (long start, long end, string unit) GetSampleDepth(string sampleDepth, long defaultTopSoilEnd, long defaultSubSoilEnd, string defaultUnit)
        {
            long start = 0;
            long end = 0;
            string unit = "";

            if (!TryParseSoilTestSampleDepth(sampleDepth, defaultUnit, out start, out end, out unit))
            {
                if (sampleDepth.Trim().ToLowerInvariant() == "sub-soil")
                {
                    start = defaultTopSoilEnd;
                    end = defaultSubSoilEnd;
                    unit = defaultUnit;
                }
                else
                {
                    start = 0;
                    end = defaultTopSoilEnd;
                    unit = defaultUnit;
                }
            }

            return (start, end, unit);
        }

        /// <summary>
        /// Only "sub-soil", or a parsed range starting deeper than 0, counts as subsoil. "6-24"
        /// returns false, while "0-6", a lone "12" and unreadable text all count as topsoil.
        /// </summary>
        public static bool IsTopSoilSampleDepth(string sampleDepth)
        {
            bool top_soil = true;
            long start, end;
            string inchesOrCentimeters;
            if (sampleDepth.Trim().ToLowerInvariant() == "sub-soil" || (TryParseSoilTestSampleDepth(sampleDepth, "in", out start, out end, out inchesOrCentimeters) && start > 0))
            {
                top_soil = false;
            }
            return top_soil;
        }

        /// <summary>
        /// Sets the outputs to 0, 0 and "" before parsing, so callers see those values on failure.
        /// One token gives a range from 0 to that number. Two tokens must both be whole numbers
        /// with end greater than start and start at least 0; "6-24 in" gives 6, 24, "in" and "24-6"
        /// fails. Three or more tokens fail.
        /// </summary>
        public static bool TryParseSoilTestSampleDepth(string sampleDepth, string defaultUnit, out long start, out long end, out string unit)
        {
            bool success = true;

            (string[] items, string unit1) soilTestParts = SplitSoilTestSampleDepth(sampleDepth, defaultUnit);
            start = 0;
            end = 0;
            unit = "";
            switch (soilTestParts.items.Length)
            {
                case 0:
                    success = false;
                    break;

                case 1:
                    // A single token that passes the helper check becomes the end of the range,
                    // starting at 0; "12 in" gives 0, 12, "in".
                    if (Helper.ConvertNumbers.IsPositiveDecimal(soilTestParts.items[0]) == true)
                    {
                        start = 0;
                        end = long.Parse(soilTestParts.items[0]);
                        unit = soilTestParts.unit1;
                    }
                    else
                    {
                        success = false;
                    }
                    break;

                case 2:
                    long numberStart;
                    long numberEnd;
                    if (long.TryParse(soilTestParts.items[0], out numberStart) && long.TryParse(soilTestParts.items[1], out numberEnd))
                    {
                        if (numberEnd > numberStart && numberStart >= 0)
                        {
                            start = numberStart;
                            end = numberEnd;
                            unit = soilTestParts.unit1;
                        }
                        else
                        {
                            success = false;
                        }
                    }
                    else
                    {
                        success = false;
                    }
                    break;

                default:
                    success = false;
                    break;
            }

            return success;
        }

        /// <summary>
        /// Reduces the depth text to space-separated tokens plus a unit. Matching surrounding
        /// quotes are stripped repeatedly, a trailing inch mark or a blank default selects "in",
        /// the first unit word found is removed, and dashes and colons become spaces. For example,
        /// "2 - 4\"" yields ["2", "4"] with "in", and "0-15cm" yields ["0", "15"] with "cm".
        /// Because "-" is a separator, the text cannot express a negative number.
        /// </summary>
        private static (string[] items, string unit) SplitSoilTestSampleDepth(string sampleDepth, string defaultUnit)
        {
            //"13-17"
            //"2 - 4\""
            string unit = defaultUnit;

            sampleDepth = sampleDepth.Trim().ToLowerInvariant(); //initial trim
            // The Length check stops a lone quote character from being stripped into an empty
            // string and then trimmed again.
            while (sampleDepth.StartsWith("\"") && sampleDepth.EndsWith("\"") && sampleDepth.Length != 1)
            {
                sampleDepth = sampleDepth.Substring(1);
                sampleDepth = sampleDepth.Substring(0, sampleDepth.Length - 1);
                sampleDepth = sampleDepth.Trim();
            }

            //look for and remove units
            if (sampleDepth.EndsWith("\"") || string.IsNullOrWhiteSpace(defaultUnit))
            {
                unit = "in";
            }

            sampleDepth = sampleDepth.Replace("\"", " ");

            sampleDepth = sampleDepth.Trim();

            // Enum.GetValues returns these names in declaration order, so longer words are tried
            // before their prefixes. "inches" is removed whole instead of "in" leaving "ches"
            // behind. Only the first match is removed, and a name starting with "i" means inches;
            // every other name means centimetres.
            foreach (SoilTestDepthUnit element in Enum.GetValues(typeof(SoilTestDepthUnit)))
            {
                string soilTestunits = element.ToString();
                if (sampleDepth.Contains(soilTestunits))
                {
                    sampleDepth = sampleDepth.Replace(soilTestunits, " ");
                    if (soilTestunits.StartsWith("i"))
                    {
                        unit = "in";
                    }
                    else
                    {
                        unit = "cm";
                    }
                    break;
                }
            }

            sampleDepth = sampleDepth.Replace("-", " ");
            sampleDepth = sampleDepth.Replace(":", " ");

            sampleDepth = sampleDepth.Trim();
            // Collapses runs of whitespace so that "2   4" splits into exactly two tokens instead
            // of leaving empty entries between them.
            sampleDepth = Regex.Replace(sampleDepth, @"\s+", " ");

            return (sampleDepth.Split(' '), unit);
        }

        /// <summary>
        /// The declaration order is significant: SplitSoilTestSampleDepth matches names in this
        /// order, so each longer form must come before any shorter name it contains.
        /// </summary>
        public enum SoilTestDepthUnit
        {
            centimeters,
            centimetres,
            centimeter,
            centimetre,
            inches,
            inch,
            ins,
            cms,
            @in,
            cm
        }

        /// <summary>
        /// Writes the range as "start-end unit"; for example 0, 6, "in" becomes "0-6 in".
        /// </summary>
        public static string CreateFormattedSampleDepth(long start, long end, string unit)
        {
            return string.Format("{0}-{1} {2}", start, end, unit);
        }

        /// <summary>
        /// Always returns a range because GetSampleDepth falls back to the defaults, so unreadable
        /// text comes out as the default topsoil range rather than as an error.
        /// </summary>
        public static string CreateFormattedSampleDepth(string sampleDepth, long defaultSoilTestDepth0, long defaultSoilTestDepth1, string defaultSoilTestDepthUnit)
        {
            (long start, long end, string unit) depth = GetSampleDepth(sampleDepth, defaultSoilTestDepth0, defaultSoilTestDepth1, defaultSoilTestDepthUnit);
            return CreateFormattedSampleDepth(depth.start, depth.end, depth.unit);
        }

        /// <summary>
        /// Format names come from DetermineNutrientDisplayFormat or from a settings override. Any
        /// other name, including null, returns the value unchanged. "0 Decimals" goes through
        /// LimitDecimals, while the 1, 2 and 3 decimal formats use ExactDecimals.
        /// </summary>
        public static string FormatNutrientValue(string value, string format)
        {
            string formatedValue;
            switch (format)
            {
                case "0 Decimals":
                    formatedValue = RenraTec.Helper.DoubleString_Helper.LimitDecimals(value, 0);
                    break;

                case "1 Decimal":
                    formatedValue = RenraTec.Helper.DoubleString_Helper.ExactDecimals(value, 1);
                    break;

                case "2 Decimals":
                    formatedValue = RenraTec.Helper.DoubleString_Helper.ExactDecimals(value, 2);
                    break;

                case "3 Decimals":
                    formatedValue = RenraTec.Helper.DoubleString_Helper.ExactDecimals(value, 3);
                    break;

                case "2 Limit Decimals":
                    formatedValue = RenraTec.Helper.DoubleString_Helper.LimitDecimals(value, 2);
                    break;

                case "1 Limit Decimal":
                    formatedValue = RenraTec.Helper.DoubleString_Helper.LimitDecimals(value, 1);
                    break;

                default:
                    formatedValue = value;
                    break;
            }
            return formatedValue;
        }

        /// <summary>
        /// A non-null override wins, even an empty string. Otherwise the lowercased property-style
        /// name is looked up with its underscores kept, so "pH_Buffer" becomes "ph_buffer" and
        /// gives "1 Limit Decimal". Unlisted names give null, which FormatNutrientValue passes
        /// through unchanged. A null name throws only when there is no override.
        /// </summary>
        public static string DetermineNutrientDisplayFormat(string name, string displayFormatOverride)
        {
            string displayFormat;

            if (displayFormatOverride != null)
            {
                displayFormat = displayFormatOverride; //use the settings to determine the nutrient format
            }
            else
            {
                switch (name.ToLowerInvariant())
                {
                    case "salinity":
                        displayFormat = "2 Decimals";
                        break;

                    case "salinity_subsoil":
                    case "s_subsoil_ppm":
                        displayFormat = "2 Limit Decimals";
                        break;

                    case "ompercent":
                    case "ph":
                    case "cu":
                    case "b":
                    case "zn":
                        displayFormat = "1 Decimal";
                        break;

                    case "na":
                    case "na_ppm":
                    case "excesslime":
                    case "ph_subsoil":
                    case "ph_buffer":
                    case "cn_ratio":
                    case "total_p_h3a":
                    case "inorganic_p_h3a":
                    case "organic_p_h3a":
                    case "k_percent":
                    case "mg_percent":
                    case "ca_percent":
                    case "na_percent":
                    case "h_percent":
                    case "cec":
                        displayFormat = "1 Limit Decimal";
                        break;

                    case "mn":
                    case "calcium_ppm":
                    case "magnesium_ppm":
                    case "no3_0_6":
                    case "no3_6_24":
                    case "no3_consolidated_lb":
                    case "s_consolidated_lb":
                    case "total_n":
                    case "no3":
                    case "no3_subsoil":
                    case "vast":
                    case "slan":
                    case "p_bray":
                    case "brayp1_ppm":
                    case "fe":
                    case "iron_ppm":
                    case "al":
                    case "aluminum_ppm":
                    case "solvita":
                    case "h2o_nitrate":
                    case "h2o_ammoniacal":
                    case "organic_n_weon":
                    case "inorganic_n":
                    case "macweon":
                    case "weoc":
                    case "total_est_n_release":
                    case "available_p2o5":
                    case "p_sat":
                    case "p_saturationpercent":
                    case "k_h3a":
                    case "ca_h3a":
                    case "ca_sat":
                    case "fe_h3a":
                    case "al_h3a":
                    case "fe_and_al_factor":
                    case "k":
                    case "cl":
                    case "cl_consolidated_lb":
                        displayFormat = "0 Decimals";
                        break;

                    default:
                        displayFormat = null;
                        break;
                }
            }

            return displayFormat;
        }
    }
}
