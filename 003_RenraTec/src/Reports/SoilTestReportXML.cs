/*
 * Builds the data behind a soil test report and serializes it as XML. The output holds consultant
 * header and footer details, one entry per report field with rows of nutrient results by field
 * area and sample depth, and generated nutrient graph image files. GenerateXSL chooses a fixed
 * stylesheet or writes one to the temp directory. LoadSoilTestReport then fills the header, footer
 * and Fields, toXML serializes the object, and ReleaseResources deletes the graph and legend files
 * afterwards. All values pass through FormatNutrient, which reads a static column-format lookup
 * that LoadSoilTestReport fills from the report format and that every instance shares.
 */
using RenraTec.Models;
using RenraTec.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace RenraTec.Reports
{
    /// <summary>
    /// Serialized under the type name "Report" rather than the class name.
    /// </summary>
    [XmlType("Report")]
    public class SoilTestReportXML : GenericReport
    {
        #region Report Public Properties

        /// <summary>
        /// Consultant logo, name, cell number, farm name and report date, filled in by
        /// LoadSoilTestReport.
        /// </summary>
        public SoilTestReportXMLHeader ReportHeader { get; set; } = new SoilTestReportXMLHeader();

        /// <summary>
        /// Repeats the header's date and consultant lines so they can also appear at the bottom of
        /// the report.
        /// </summary>
        public SoilTestReportXMLFooter ReportFooter { get; set; } = new SoilTestReportXMLFooter();

        /// <summary>
        /// One entry per field of the soil test report, in the order ISoilTestReportFields returns
        /// them. Each entry carries its area rows, its graph files and its legend file.
        /// </summary>
        public List<SoilTestReportXMLField> Fields { get; set; } = new List<SoilTestReportXMLField>();

        #endregion

        #region Report Private Properties

        private string ReportComment { get; set; } = "";

        public static List<string> TopSoilExclusions = new List<string>() { "NO3", "Cl", "S" };
        /// <summary>
        /// Column names that get no graph in GetSoilTestsForField even when their format asks for
        /// one. The match is exact and case-sensitive.
        /// </summary>
        public static List<string> SubSoilExclusions = new List<string>() { "NO3_SubSoil", "NO3SubSoil", "Salinity_SubSoil", "SalinitySubSoil", "PH_SubSoil", "S_SubSoil_ppm", "S_SubSoil_lb", "SSubsoil_Consolidated", "NO3Subsoil_Consolidated", "NO3_6_24" };
        /// <summary>
        /// Maps lower-cased column names to display formats. It is static, so entries from an
        /// earlier load stay for later reports, and a name that is already present keeps its first
        /// format.
        /// </summary>
        private static Dictionary<string, string> columnDisplayFormatLookup = new Dictionary<string, string>();

        #endregion

        #region Report ContructionDestruction, Public Methods

        /// <summary>
        /// Marks the stylesheet as generated. GenerateXSL later sets the real xslFileName.
        /// </summary>
        public SoilTestReportXML()
        {
            xslFileName = "";
            ReportName = "SoilTestReport";
            xslIsGenerated = true;
        }

        /// <summary>
        /// Serializes through this concrete type, so the public header, footer and Fields
        /// properties are written.
        /// </summary>
        public override string toXML()
        {
            return this.SerializeObject(typeof(SoilTestReportXML));
        }

        /// <summary>
        /// Note that GenerateXSL must be called BEFORE LoadSoilTestReport
        /// </summary>
        public void LoadSoilTestReport(ICRDataContext dataContext, SoilTestReportType soilTestReportType, ISoilTestReport soilTestReport, ISoilTestReportFormat soilTestReportFormat, IClientDeviceUser clientDeviceUser, SoilTestSampleType soilTestSampleType, string FieldAreaFilter, string reportComment)
        {
            // Stored before anything else because GetSoilTestsForField and GetSoilTestRow use
            // DataContext for the area-ID lookups.
            this.DataContext = dataContext;

            // With no format, the lookup gets no new entries and FormatNutrient falls back to
            // SoilTestHelper's default format per nutrient.
            if (soilTestReportFormat != null)
            {
                this.CreateColumnDisplayFormatLookup(soilTestReportFormat);
            }

            // Long date in the current culture. The footer reuses this exact string.
            this.ReportHeader.Date = DateTime.Now.ToLongDateString();
            this.ReportFooter.ReportDate = ReportHeader.Date;
            // The consultant is the contact of the requesting user, and their company picks the
            // default sample depths below.
            IContact consultant = clientDeviceUser.IContact();
            ICompany com = consultant.ICompany;

            IFileReference logoFileReference = consultant.ILogoFileReference();
            // The logo is copied to the temp directory only when a stored file exists.
            if (logoFileReference != null && logoFileReference.ExistsInDatabase)
                this.ReportHeader.ConsultantLogo = logoFileReference.CopyToTemporaryFile(TempDirectoryPath);
            
            // Also covers the case where no logo was copied (File.Exists returns false for null),
            // so the header always points at some image file.
            if (!File.Exists(this.ReportHeader.ConsultantLogo))
            {
                this.ReportHeader.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new FilePathApp(TempDirectoryPath));
            }
            // Converts backslashes to forward slashes so the path in the XML uses one separator
            // style.
            this.ReportHeader.ConsultantLogo = this.ReportHeader.ConsultantLogo.Replace("\\", "/");

            this.ReportHeader.ConsultantInfoLine1 = consultant.FullName;
            this.ReportHeader.ConsultantInfoLine2 = "cell:" + consultant.Cellular;
            this.ReportFooter.ConsultantInfoLine1 = ReportHeader.ConsultantInfoLine1;
            this.ReportFooter.ConsultantInfoLine2 = ReportHeader.ConsultantInfoLine2;
            this.ReportComment = reportComment;


            IFarm farm = soilTestReport.IFarm;
            this.ReportHeader.FarmName = farm.FarmName;
            // Returns start depth, end depth and unit as a tuple. These let tests without an
            // explicit depth format to a consistent depth string.
            var defaultSampleDepths = ISoilTest_Manager.GetDefaultSoilTestSampleDepths(this.DataContext, com, farm.FarmID);
            var defaultSoilTestDepth0 = defaultSampleDepths.Item1;
            var defaultSoilTestDepth1 = defaultSampleDepths.Item2;
            var defaultSoilTestDepthUnit = defaultSampleDepths.Item3;

            // Always the same five zone names, whatever sample type is passed.
            var VariableRateSampleNames = SoilTestReportXML.GetVariableRateAreaNames(soilTestSampleType);
            // Every report type except Custom produces one blended row per field area rather than
            // separate rows per sample depth.
            var useSubSoilCompatability = soilTestReportType != SoilTestReportType.Custom;
            
            foreach (var soilTestReportField in soilTestReport.ISoilTestReportFields())
            {
                // Each report field gets a fresh entry. GetSoilTestsForField fills in its rows,
                // graphs and N-year labels.
                SoilTestReportXMLField field = new SoilTestReportXMLField();
                IField sampleField = soilTestReportField.IField;
                field.FieldName = sampleField.FieldName;

                this.GetSoilTestsForField(farm, sampleField, field, soilTestReport.ReportDate, soilTestSampleType, VariableRateSampleNames, soilTestReportFormat, FieldAreaFilter, defaultSoilTestDepth0, defaultSoilTestDepth1, defaultSoilTestDepthUnit, useSubSoilCompatability);
                Fields.Add(field);
            }
        }

        /// <summary>
        /// Called when all of the reports have been rendered.
        /// Deletes any indvidually created report graphs.  They are
        /// not part of the reports and are instead singly included
        /// using the xsl import command for each individually.
        /// </summary>
        public void ReleaseResources()
        {
            // Deletes only files that still exist, so calling this twice, or on a report without
            // graphs, does nothing more.
            foreach (var field in this.Fields)
            {
                foreach (var graph in field.Graphs)
                {
                    if (System.IO.File.Exists(graph.Path))
                    {
                        System.IO.File.Delete(graph.Path);
                    }
                }
                // The zone legend is a separate file per field and is removed with that field's
                // graphs.
                if (System.IO.File.Exists(field.ZonesLegend))
                {
                    System.IO.File.Delete(field.ZonesLegend);
                }
            }
        }

        #endregion

        #region Report worker

        private void CreateColumnDisplayFormatLookup(ISoilTestReportFormat soilTestReportFormat)
        {
            if (soilTestReportFormat != null)
            {
                foreach (var columnFormat in ISoilTestReportFormat_Manager.ReportColumns(soilTestReportFormat))
                {
                    // Keys are lower-cased, so column names differing only in case share one
                    // format, and the first one added wins.
                    if (!columnDisplayFormatLookup.ContainsKey(columnFormat.ColumnName.ToLowerInvariant()))
                    {
                        columnDisplayFormatLookup.Add(columnFormat.ColumnName.ToLowerInvariant(), columnFormat.ColumnDisplayFormat);
                    }
                }
            }
        }

        public static List<string> GetVariableRateAreaNames(SoilTestSampleType soilTestSampleType)
        {
            // The parameter is not read, so variable-rate and other sample types get the same
            // list.
            return new List<string>() { "zone 1,2", "zone 3,4", "zone 5,6", "zone 7,8", "zone 9,10" };
        }

        private void GetSoilTestsForField(IFarm farm, IField field, SoilTestReportXMLField f1, DateTime ReportDate1, SoilTestSampleType soilTestSampleType, List<string> VariableRateSampleNames, ISoilTestReportFormat soilTestReportFormat, string FieldAreaFilter, long defaultSoilTestDepth0, long defaultSoilTestDepth1, string defaultSoilTestDepthUnit, bool useSubSoilCompatability)
        {
            // Starts from the field's active area names. The branches below narrow this list in
            // place or replace it according to the sample type.
            var SoilTestFieldAreaNames = field.IGetActiveFieldAreas();

            // VariableRate ignores the active areas entirely and uses the fixed zone names, even
            // for zones the field lacks.
            if (soilTestSampleType == SoilTestSampleType.VariableRate)
            {
                SoilTestFieldAreaNames = VariableRateSampleNames;
            }
            else if (soilTestSampleType == SoilTestSampleType.Regular)
            {
                // Regular drops the zone names and the empty area name. List.Remove deletes only
                // the first occurrence of each.
                foreach (var s in VariableRateSampleNames)
                {
                    if (SoilTestFieldAreaNames.Contains(s))
                    {
                        SoilTestFieldAreaNames.Remove(s);
                    }
                }
                if (SoilTestFieldAreaNames.Contains(""))
                {
                    SoilTestFieldAreaNames.Remove("");
                }
            }
            else if (soilTestSampleType == SoilTestSampleType.FieldArea)
            {
                // FieldArea keeps only filter names that are active areas, in filter order. For
                // example, a filter of "A;Q" with active areas A and B gives just A, and a name
                // repeated in the filter is kept twice.
                var filteredNames = FieldAreaFilter.Split(';').ToList();
                var filteredActualNames = new List<string>();
                foreach (var f in filteredNames)
                {
                    if (SoilTestFieldAreaNames.Contains(f))
                    {
                        filteredActualNames.Add(f);
                    }
                }
                SoilTestFieldAreaNames = filteredActualNames;
            }
            else if (soilTestSampleType == SoilTestSampleType.All)
            {
              // ok
            }
            else if (soilTestSampleType == SoilTestSampleType.Both)
            {
                // Both keeps the zone names but drops the empty area name. All (above) keeps every
                // active area unchanged.
                if (SoilTestFieldAreaNames.Contains(""))
                {
                    SoilTestFieldAreaNames.Remove("");
                }
            }

            // Collects distinct formatted depths across all chosen areas. A HashSet stops one
            // depth from being counted once per test.
            var sampleDepths = new HashSet<string>();
            foreach (var soilTestFieldAreaName in SoilTestFieldAreaNames)
            {
                var fieldAreaID = ISoilTestFieldArea_Manager.GetSoilTestFieldAreaIDByName(this.DataContext, soilTestFieldAreaName);
                var soilTests = field.ISoilTestsForFieldArea(fieldAreaID);
                foreach (var soilTest in soilTests)
                {
                    // Tests whose import type is "vrmr" (compared case-insensitively) contribute
                    // no sample depth.
                    if (soilTest.ImportType.ToLowerInvariant() != "vrmr")
                        {
                        var sampleDepth = SoilTestHelper.CreateFormattedSampleDepth(soilTest.SampleDepth, defaultSoilTestDepth0, defaultSoilTestDepth1, defaultSoilTestDepthUnit);
                        sampleDepths.Add(sampleDepth);
                    }
                }
            }

            //  Since these are enumerated one by one to create the graph  elements
            //  in the xsl file, they should be ordered by sample depth, when possible.
            var sampleDepthStrings = sampleDepths.ToArray();
            // This is a string sort, so the order is lexical rather than numeric. Later code
            // treats index 0 as the primary depth, both for the plain graph sets and for the
            // zero-depth check.
            Array.Sort(sampleDepthStrings);

            // The N years come from the areas chosen above. They decide both the N column labels
            // and the years graphed.
            var maxNYears = field.IGetMaxSoilTestNYear(ReportDate1, SoilTestFieldAreaNames);
            var mostRecentNYears = field.IGetMostRecentThreeSoilTestNYears(maxNYears);
            // Short date in the current culture, taken from the field as a whole rather than per
            // area.
            f1.MostRecentSoilTestDate = string.Format("{0:d}", field.IMostRecentSoilTestDate(false));
            var i = 0;
            foreach (var mostRecentNYear in mostRecentNYears)
            {
                var mostRecentNYearString = mostRecentNYear.ToString();
                var mostRecentNYearStringFormatted = "";
                // Only a four-digit year gets a label: 2023 becomes "N(23)". Any other length,
                // such as 0, leaves an empty label.
                if (mostRecentNYearString.Length == 4)
                {
                    mostRecentNYearStringFormatted = "N(" + mostRecentNYearString.Substring(2, 2) + ")";
                }
                // Only the first three years fill NYear1 to NYear3. Any further years are counted
                // but not shown.
                if (i == 0) f1.NYear1 = mostRecentNYearStringFormatted;
                if (i == 1) f1.NYear2 = mostRecentNYearStringFormatted;
                if (i == 2) f1.NYear3 = mostRecentNYearStringFormatted;
                i++;
            }


            // NUTRIENT GRAPHING
            var nutrientSets = new Dictionary<string, NutrientSet>();
            // Graphs are built only when a report format is given, because the format's columns
            // decide which nutrients are graphed.
            if (soilTestReportFormat != null)
            {
                // SETUP NUTRIENT SETS
                foreach (var mostRecentNYear in mostRecentNYears)
                {
                    // A year of 0 gets no sets and no results.
                    if (mostRecentNYear != 0)
                    {
                        foreach (var columnFormat in ISoilTestReportFormat_Manager.ReportColumns(soilTestReportFormat))
                        {
                            // The graph-style comparison is exact and case-sensitive.
                            if (columnFormat.ColumnGraphStyle == "Show Graph")
                            {
                                // The plain set, keyed by column name only, holds values at the
                                // first sorted depth. Dictionary.Add throws if a year or graph
                                // column appears twice.
                                nutrientSets.Add(GetNutrientSetKey("", mostRecentNYear, columnFormat.ColumnName), new NutrientSet("", mostRecentNYear, sampleDepthStrings[0]));
                                foreach (var sampleDepth in sampleDepthStrings)
                                {
                                    // Adds one more set per depth, keyed by "column (depth)".
                                    // Because the loop includes index 0, that depth gets both a
                                    // plain and a suffixed set, and only the plain one is ever
                                    // filled or drawn.
                                    nutrientSets.Add(GetNutrientSetKey("", mostRecentNYear, columnFormat.ColumnName + " (" + sampleDepth + ")"), new NutrientSet("", mostRecentNYear, sampleDepth));
                                }
                            }
                        }
                    }
                }


                // ADD NUTRIENT RESULTS
                if (nutrientSets.Count > 0 && sampleDepthStrings.Length > 0)
                {
                    // Areas are handled in list order, so ZoneResults[i] in each set belongs to
                    // SoilTestFieldAreaNames[i]. That list is also what the graphs use as zone
                    // titles.
                    foreach (var fieldAreaName in SoilTestFieldAreaNames)
                    {
                        foreach (var mostRecentNYear in mostRecentNYears)
                        {
                            if (mostRecentNYear != 0)
                            {
                                // Loads a depth-specific (not blended) row at the first depth,
                                // limited to this N year.
                                var fieldArea = GetSoilTestRow(DataContext, fieldAreaName, field, farm, true, maxNYears, mostRecentNYears, ReportDate1, defaultSoilTestDepth0, defaultSoilTestDepth1, defaultSoilTestDepthUnit, false, sampleDepthStrings[0], mostRecentNYear.ToString());

                                foreach (var columnFormat in ISoilTestReportFormat_Manager.ReportColumns(soilTestReportFormat))
                                {
                                    if (columnFormat.ColumnGraphStyle == "Show Graph")
                                    {
                                        // Reads the value by reflection, so a graph column's name
                                        // must exactly match a public property of
                                        // SoilTestReportXMLFieldArea.
                                        var nutrientValue = typeof(SoilTestReportXMLFieldArea).GetProperty(columnFormat.ColumnName).GetValue(fieldArea, null).ToString();
                                        // Uses the plain column name, so the first-depth value
                                        // goes into the plain set for this year.
                                        UpdateNutrientSet(nutrientSets, mostRecentNYear, columnFormat.ColumnName, nutrientValue);
                                    }
                                }
                            }
                        }

                        // Starts at 1 because the first depth has already filled the plain sets.
                        for (int n = 1; n < sampleDepthStrings.Length; n++)
                        {
                            foreach (var mostRecentNYear in mostRecentNYears)
                            {
                                if (mostRecentNYear != 0)
                                {
                                    var fieldArea = GetSoilTestRow(DataContext, fieldAreaName, field, farm, true, maxNYears, mostRecentNYears, ReportDate1, defaultSoilTestDepth0, defaultSoilTestDepth1, defaultSoilTestDepthUnit, false, sampleDepthStrings[n], mostRecentNYear.ToString());

                                    foreach (var columnFormat in ISoilTestReportFormat_Manager.ReportColumns(soilTestReportFormat))
                                    {
                                        if (columnFormat.ColumnGraphStyle == "Show Graph")
                                        {
                                            var nutrientValue = typeof(SoilTestReportXMLFieldArea).GetProperty(columnFormat.ColumnName).GetValue(fieldArea, null).ToString();
                                            // The depth-suffixed name routes the value to that
                                            // depth's set. The same name is also used for the
                                            // format lookup.
                                            UpdateNutrientSet(nutrientSets, mostRecentNYear, columnFormat.ColumnName + " (" + sampleDepthStrings[n] + ")", nutrientValue);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // CREATE GRAPHS
                    foreach (var columnFormat in ISoilTestReportFormat_Manager.ReportColumns(soilTestReportFormat))
                    {
                        // Sub-soil columns on the exclusion list get no graph even when marked
                        // "Show Graph".
                        if ((columnFormat.ColumnGraphStyle == "Show Graph") && !(SubSoilExclusions.Contains(columnFormat.ColumnName)))
                        {
                            var graph = new SoilTestReportXMLGraph();
                            // Returns an empty path when none of the column's sets holds a
                            // non-blank value. Such graphs are left out of the field.
                            graph.Path = DrawNutrient(SoilTestFieldAreaNames, nutrientSets, columnFormat.ColumnName, columnFormat.ColumnDescription);
                            if (!string.IsNullOrWhiteSpace(graph.Path))
                            {
                                f1.Graphs.Add(graph);
                            }

                            // Starts at 1 to mirror the filling loops: the first depth's graph is
                            // the plain one drawn just above.
                            for (int n = 1; n < sampleDepthStrings.Length; n++)
                            {
                                graph = new SoilTestReportXMLGraph();
                                graph.Path = DrawNutrient(SoilTestFieldAreaNames, nutrientSets, columnFormat.ColumnName + " (" + sampleDepthStrings[n] + ")", columnFormat.ColumnDescription + " (" + sampleDepthStrings[n] + ")");
                                if (!string.IsNullOrWhiteSpace(graph.Path))
                                {
                                    f1.Graphs.Add(graph);
                                }
                            }
                        }
                    }
                    // One legend per field, built from the same area list and order as the graphs'
                    // zones.
                    f1.ZonesLegend = SoilTestGraphing.DrawZonesLegend(SoilTestFieldAreaNames);
                }
            }


            foreach (var fieldAreaName in SoilTestFieldAreaNames)
            {
                // The blended row ignores sample depth, and the empty string is passed as the
                // target depth.
                if (useSubSoilCompatability)
                {
                    f1.FieldAreas.Add(GetSoilTestRow(DataContext, fieldAreaName, field, farm, true, maxNYears, mostRecentNYears, ReportDate1, defaultSoilTestDepth0, defaultSoilTestDepth1, defaultSoilTestDepthUnit, true, string.Empty));
                }
                else
                {
                    // Find the most recent soil test sample that has the sample depth starting at 0.

                    if (sampleDepthStrings.Length > 0)
                    {
                        // Only the start depth (d1) of the first sorted depth is checked. If that
                        // depth does not start at 0, the area gets no rows at all.
                        if (SoilTestHelper.TryParseSoilTestSampleDepth(sampleDepthStrings[0], defaultSoilTestDepthUnit, out var d1, out var d2, out var d3))
                        {
                            if (d1 == 0)
                            {
                                var fa = GetSoilTestRow(DataContext, fieldAreaName, field, farm, true, maxNYears, mostRecentNYears, ReportDate1, defaultSoilTestDepth0, defaultSoilTestDepth1, defaultSoilTestDepthUnit, false, sampleDepthStrings[0]);
                                // A row whose ReportDate is DateTime.MinValue is not added, and
                                // neither are its deeper rows.
                                if (fa.ReportDate != DateTime.MinValue)
                                {
                                    // This column is defined as zero-depth sample in report format, so should always be added.
                                    f1.FieldAreas.Add(fa);

                                    // Check other depths from most recent zero-depth report - only include if it matches the same CMPT sample date as the zero-depth report
                                    // Note: its ok to assume that the zero-depth sample was found and is at index 0, 
                                    // since the loop above always picks the first one as a zero-depth sample.
                                    for (int n = 1; n < sampleDepthStrings.Length; n++)
                                    {
                                        var fa2 = GetSoilTestRow(DataContext, fieldAreaName, field, farm, true, maxNYears, mostRecentNYears, ReportDate1, defaultSoilTestDepth0, defaultSoilTestDepth1, defaultSoilTestDepthUnit, false, sampleDepthStrings[n]);
                                        // Only the calendar dates are compared, so times of day on
                                        // the same date still match.
                                        if (fa2.ReportDate.Date == fa.ReportDate.Date)
                                        {
                                            f1.FieldAreas.Add(fa2);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private static string DrawNutrient(List<string> zoneTitles, Dictionary<string, NutrientSet> nutrientSets, string nutrientName, string nutrientDescription)
        {
            // Matches NutrientName exactly. UpdateNutrientSet sets that name with the caller's
            // casing, and the sets are ordered so years run oldest to newest.
            var thisNutrientSets = nutrientSets.Where(n => n.Value.NutrientName == nutrientName).OrderBy(n => n.Value.Year).Select(n => n.Value).ToList();

            var path = string.Empty;

            var hasNutrients = false;
            // The break leaves only the inner loop. A single non-blank result in any year is
            // enough to draw the graph.
            foreach (var n in thisNutrientSets)
            {
                foreach (var z in n.ZoneResults)
                {
                    if (!string.IsNullOrWhiteSpace(z))
                    {
                        hasNutrients = true;
                        break;
                    }
                }
            }
            // Returns an empty string when nothing was drawn, and the caller checks for that
            // before adding a graph.
            if (hasNutrients)
            {
                path = SoilTestGraphing.DrawNutrient(zoneTitles, nutrientName, nutrientDescription, thisNutrientSets);
            }

            return path;
        }

        private void UpdateNutrientSet(Dictionary<string, NutrientSet> nutrientSets, int nyear, string nutrientName, string nutrientValue)
        {
            NutrientSet nutrientSet;
            // The key is lower-cased here and again inside GetNutrientSetKey. A name with no
            // matching set is ignored, and its value is dropped.
            if (nutrientSets.TryGetValue(GetNutrientSetKey("", nyear, nutrientName.ToLowerInvariant()), out nutrientSet))
            {
                nutrientSet.ZoneResults.Add(FormatNutrient(nutrientValue, nutrientName));
                // Stores the caller-cased name so DrawNutrient can find the set by an exact match.
                nutrientSet.NutrientName = nutrientName;
            }
        }

        private static string GetNutrientSetKey(string soilTestSampleName, int nYear, string nutrientName)
        {
            // The sample name is always "" in this code, so for column K and year 2023 the key is
            // "-2023-k".
            return soilTestSampleName + "-" + nYear.ToString() + "-" + nutrientName.ToLowerInvariant();
        }

        public static SoilTestReportXMLFieldArea GetSoilTestRow(ICRDataContext dataContext, string SoilTestFieldAreaName, IField field, IFarm farm, bool Use_P_Olsen, int MaxSoilTestNYear, List<int> MostRecentThreeNYears, DateTime ReportDate, long defaultSoilTestDepth0, long defaultSoilTestDepth1, string defaultSoilTestDepthUnit, bool useBlended, string targetSampleDepth, string NYear = "")
        {
            SoilTestReportXMLFieldArea fa = new SoilTestReportXMLFieldArea();

            var fieldAreaID = Guid.Empty;
            fa.FieldAreaName = SoilTestFieldAreaName;
            if (fieldAreaID == Guid.Empty)
            {
                // The area's ID is looked up by name each time this row is built.
                fieldAreaID = ISoilTestFieldArea_Manager.GetSoilTestFieldAreaIDByName(dataContext, SoilTestFieldAreaName);
            }

            var latestSoilTest = field.IMostRecentSoilTestForFieldAreaAtDate(fieldAreaID, ReportDate);
            // The complete test falls back to the latest test of any kind, so CMPTDate is shown
            // whenever some test exists.
            var latestCompleteSoilTest = field.IMostRecentCompleteSoilTestForFieldAreaAtDate(fieldAreaID, ReportDate);
            if (latestCompleteSoilTest == null)
            {
                latestCompleteSoilTest = latestSoilTest;
            }

            if (latestSoilTest != null)
            {
                DateTime localTime = IFarm_Manager.ToFarmLocalTime(latestCompleteSoilTest.ReportDate, farm);
                // Converted to the farm's local time and shown as, for example, "Mar 05, 2023"
                // with culture month names. It stays unset when the area has no test.
                fa.CMPTDate = string.Format("{0:MMM dd, yyyy}", localTime);
            } 
            var sampledDate = field.ISoilTestSampleName(fieldAreaID);
            
            NutrientsSummaryList nutrients;
            // The blended query ignores the target depth. The other query selects results at
            // targetSampleDepth and formats depths with the farm defaults.
            if (useBlended)
            {
                nutrients = field.IGetMostRecentNutrientsForFieldArea_SubSoilCompatibility(ReportDate, fieldAreaID, NYear);
            }
            else
            {
                nutrients = field.IGetMostRecentNutrientsForFieldArea(ReportDate, fieldAreaID, targetSampleDepth, NYear, defaultSoilTestDepth0, defaultSoilTestDepth1, defaultSoilTestDepthUnit);
            }


            fa.Texture = nutrients.Texture;
            
            fa.Salinity = FormatNutrient(nutrients.Salinity, "Salinity");
            fa.OMPercent = FormatNutrient(nutrients.OMPercent, "OMPercent");
            fa.PH = FormatNutrient(nutrients.pH, "PH");
            fa.P_Olsen = FormatNutrient(nutrients.P_Olsen, "P_Olsen");
            // Empty when there is no consolidated P. Otherwise it is the formatted value, with "
            // (source)" added when a source is recorded.
            fa.P = string.IsNullOrWhiteSpace(nutrients.P_Consolidated) ? string.Empty : string.IsNullOrWhiteSpace(nutrients.P_ConsolidatedSource) ? FormatNutrient(nutrients.P_Consolidated, "P") : FormatNutrient(nutrients.P_Consolidated, "P") + " (" + nutrients.P_ConsolidatedSource + ")";

            fa.P_Consolidated = FormatNutrient(nutrients.P_Consolidated, "P");
            fa.P_ConsolidatedSource = nutrients.P_ConsolidatedSource;
            fa.K = FormatNutrient(nutrients.K, "K");
            fa.Cu = FormatNutrient(nutrients.Cu, "Cu");
            fa.B = FormatNutrient(nutrients.B, "B");
            fa.Mn = FormatNutrient(nutrients.Mn, "Mn");
            fa.Zn = FormatNutrient(nutrients.Zn, "Zn");
            fa.S = FormatNutrient(nutrients.S, "S");
            fa.CL = FormatNutrient(nutrients.Cl, "Cl");
            fa.Calcium_ppm = FormatNutrient(nutrients.Calcium_ppm, "Calcium_ppm");
            fa.Magnesium_ppm = FormatNutrient(nutrients.Magnesium_ppm, "Magnesium_ppm");
            fa.CEC = FormatNutrient(nutrients.CEC, "CEC");
            fa.NO3_0_6 = FormatNutrient(nutrients.NO3_0_6, "NO3_0_6");
            fa.NO3_6_24 = FormatNutrient(nutrients.NO3_6_24, "NO3_6_24");
            fa.Total_N = FormatNutrient(nutrients.Total_N, "Total_N");
            fa.NO3 = FormatNutrient(nutrients.NO3, "NO3");
            fa.NO3_SubSoil = FormatNutrient(nutrients.NO3Subsoil, "NO3_SubSoil");
            fa.VAST = FormatNutrient(nutrients.VAST, "VAST");
            fa.SLAN = FormatNutrient(nutrients.SLAN, "SLAN");
            fa.P_Bray = FormatNutrient(nutrients.P_Bray, "P_Bray");
            fa.Fe = FormatNutrient(nutrients.Fe, "Fe");
            fa.Al = FormatNutrient(nutrients.Al, "Al");
            fa.Fe = FormatNutrient(nutrients.Fe, "Fe");
            fa.Na = FormatNutrient(nutrients.Na, "Na");
            fa.Salinity_SubSoil = FormatNutrient(nutrients.SalinitySubSoil, "Salinity_SubSoil");
            fa.ExcessLime = FormatNutrient(nutrients.ExcessLime, "ExcessLime");
            fa.PH_SubSoil = FormatNutrient(nutrients.PH_SubSoil, "PH_SubSoil");
            fa.PH_Buffer = FormatNutrient(nutrients.PH_Buffer, "PH_Buffer");
            fa.Solvita = FormatNutrient(nutrients.Solvita, "Solvita");
            fa.H2O_Nitrate = FormatNutrient(nutrients.H2O_Nitrate, "H2O_Nitrate");
            fa.H2O_Ammoniacal = FormatNutrient(nutrients.H2O_Ammoniacal, "H2O_Ammoniacal");
            fa.CN_Ratio = FormatNutrient(nutrients.CN_Ratio, "CN_Ratio");
            fa.Organic_N_WEON = FormatNutrient(nutrients.Organic_N_WEON, "Organic_N_WEON");
            fa.Inorganic_N = FormatNutrient(nutrients.Inorganic_N, "Inorganic_N");
            fa.MacWEON = FormatNutrient(nutrients.MacWEON, "MacWEON");
            fa.WEOC = FormatNutrient(nutrients.WEOC, "WEOC");
            fa.Total_Est_N_Release = FormatNutrient(nutrients.Total_Est_N_Release, "Total_Est_N_Release");
            fa.Total_P_H3A = FormatNutrient(nutrients.Total_P_H3A, "Total_P_H3A");
            fa.Inorganic_P_H3A = FormatNutrient(nutrients.Inorganic_P_H3A, "Inorganic_P_H3A");
            fa.Organic_P_H3A = FormatNutrient(nutrients.Organic_P_H3A, "Organic_P_H3A");
            fa.Available_P2O5 = FormatNutrient(nutrients.Available_P2O5, "Available_P2O5");
            fa.P_Sat = FormatNutrient(nutrients.P_Sat, "P_Sat");
            fa.K_H3A = FormatNutrient(nutrients.K_H3A, "K_H3A");
            fa.Ca_H3A = FormatNutrient(nutrients.Ca_H3A, "Ca_H3A");
            fa.Ca_Sat = FormatNutrient(nutrients.Ca_Sat, "Ca_Sat");
            fa.Fe_H3A = FormatNutrient(nutrients.Fe_H3A, "Fe_H3A");
            fa.Al_H3A = FormatNutrient(nutrients.Al_H3A, "Al_H3A");
            fa.Fe_and_Al_Factor = FormatNutrient(nutrients.Fe_and_Al_Factor, "Fe_and_Al_Factor");
            fa.K_Percent = FormatNutrient(nutrients.K_Percent, "K_Percent");
            fa.Mg_Percent = FormatNutrient(nutrients.Mg_Percent, "Mg_Percent");
            fa.Ca_Percent = FormatNutrient(nutrients.Ca_Percent, "Ca_Percent");
            fa.Na_Percent = FormatNutrient(nutrients.Na_Percent, "Na_Percent");
            fa.H_Percent = FormatNutrient(nutrients.H_Percent, "H_Percent");
            fa.S_SubSoil_ppm = FormatNutrient(nutrients.S_SubSoil_ppm, "S_SubSoil_ppm");
            fa.Mo_ppm = FormatNutrient(nutrients.Mo_ppm, "Mo_ppm");
            fa.KperMg = FormatNutrient(nutrients.KperMg, "KperMg");
            fa.Clay_Percent = FormatNutrient(nutrients.Clay_Percent, "Clay_Percent");
            fa.Exch_Acid_KCl = FormatNutrient(nutrients.Exch_Acid_KCl, "Exch_Acid_KCl");
            fa.Acid_Sat = FormatNutrient(nutrients.Acid_Sat, "Acid_Sat");
            fa.Ca_Colon_Mg = FormatNutrient(nutrients.Ca_Colon_Mg, "Ca_Colon_Mg");
            fa.Ca_Plus_Mg_Over_K = FormatNutrient(nutrients.Ca_Plus_Mg_Over_K, "Ca_Plus_Mg_Over_K");
            fa.Mg_Colon_K = FormatNutrient(nutrients.Mg_Colon_K, "Mg_Colon_K");
            fa.S_Value = FormatNutrient(nutrients.S_Value, "S_Value");
            fa.Na_Colon_K = FormatNutrient(nutrients.Na_Colon_K, "Na_Colon_K");
            fa.Density = FormatNutrient(nutrients.Density, "Density");
            fa.S_ppm = FormatNutrient(nutrients.S_ppm, "S_ppm");
            fa.Cl_ppm = FormatNutrient(nutrients.Cl_ppm, "Cl_ppm");
            fa.S_SubSoil_lb = FormatNutrient(nutrients.S_SubSoil_lb, "S_SubSoil_lb");
            // The consolidated values use the base nutrient names ("NO3", "S", "Cl") for their
            // format lookup, so they share those columns' display formats.
            fa.N_Total_Consolidated_lb = FormatNutrient(nutrients.N_Total_Consolidated_lb, "NO3");
            fa.NO3_Consolidated = FormatNutrient(nutrients.NO3_Consolidated, "NO3");
            fa.NO3_ConsolidatedUnit = nutrients.NO3_ConsolidatedUnit;
            fa.NO3Subsoil_Consolidated = FormatNutrient(nutrients.NO3Subsoil_Consolidated, "NO3");
            fa.NO3Subsoil_ConsolidatedUnit = nutrients.NO3Subsoil_ConsolidatedUnit;
            fa.S_Consolidated = FormatNutrient(nutrients.S_Consolidated, "S");
            fa.S_ConsolidatedUnit = nutrients.S_ConsolidatedUnit;
            fa.SSubsoil_Consolidated = FormatNutrient(nutrients.SSubsoil_Consolidated, "S");
            fa.SSubsoil_ConsolidatedUnit = nutrients.SSubsoil_ConsolidatedUnit;
            fa.Cl_Consolidated = FormatNutrient(nutrients.Cl_Consolidated, "Cl");
            fa.Cl_ConsolidatedUnit = nutrients.Cl_ConsolidatedUnit;
            fa.Sand_Percent = FormatNutrient(nutrients.Sand_Percent, "Sand_Percent");
            fa.Silt_Percent = FormatNutrient(nutrients.Silt_Percent, "Silt_Percent");
            fa.Gravel_Percent = FormatNutrient(nutrients.Gravel_Percent, "Gravel_Percent");
            fa.P_Percent_Rate = FormatNutrient(nutrients.P_Percent_Rate, "P_Percent_Rate");
            fa.Al_Percent = FormatNutrient(nutrients.Al_Percent, "Al_Percent");
            fa.Al_Percent_Rate = FormatNutrient(nutrients.Al_Percent_Rate, "Al_Percent_Rate");
            fa.Gfi = FormatNutrient(nutrients.Gfi, "Gfi");
            fa.P_Kelowna = FormatNutrient(nutrients.P_Kelowna, "P_Kelowna");
            fa.P_Mehlich_3 = FormatNutrient(nutrients.P_Mehlich_3, "P_Mehlich_3");
            fa.ReportDate = nutrients.ReportDate;
            fa.Co = FormatNutrient(nutrients.Co, "Co");
            fa.Cr = FormatNutrient(nutrients.Cr, "Cr");
            fa.Ni = FormatNutrient(nutrients.Ni, "Ni");
            fa.Pb = FormatNutrient(nutrients.Pb, "Pb");
            fa.WETK = FormatNutrient(nutrients.WETK, "WETK");
            fa.P_Bray_2 = FormatNutrient(nutrients.P_Bray_2, "P_Bray_2");
            fa.Silicon_Supplementary = FormatNutrient(nutrients.Silicon_Supplementary, "Silicon_Supplementary");
            fa.Clay_MIR = FormatNutrient(nutrients.Clay_MIR, "Clay_MIR");
            fa.OM_MIR = FormatNutrient(nutrients.OM_MIR, "OM_MIR");
            fa.N_Category = FormatNutrient(nutrients.N_Category, "N_Category");
            fa.N_Volatilization = FormatNutrient(nutrients.N_Volatilization, "N_Volatilization");
            fa.Reserve_K = FormatNutrient(nutrients.Reserve_K, "Reserve_K");
            fa.Yield_Target = FormatNutrient(nutrients.Yield_Target, "Yield_Target");
            fa.Crop = nutrients.Crop;
            fa.Recommended_N = FormatNutrient(nutrients.Recommended_N, "Recommended_N");
            fa.Recommended_P = FormatNutrient(nutrients.Recommended_P, "Recommended_P");
            fa.Recommended_K = FormatNutrient(nutrients.Recommended_K, "Recommended_K");
            fa.Recommended_Lime = FormatNutrient(nutrients.Recommended_Lime, "Recommended_Lime");
            fa.Recommended_Lime_Type = nutrients.Recommended_Lime_Type;
            fa.Recommended_Zn = nutrients.Recommended_Zn;
            fa.Recommended_S = nutrients.Recommended_S;
            fa.Sampling_Date = nutrients.Sampling_Date;
            fa.PH_CaCl2 = FormatNutrient(nutrients.PH_CaCl2, "PH_CaCl2");
            fa.Organic_Carbon = FormatNutrient(nutrients.Organic_Carbon, "Organic_Carbon");
            fa.Texture2 = nutrients.Texture2;
            fa.NH4 = FormatNutrient(nutrients.NH4, "NH4");
            fa.P_Colwell = FormatNutrient(nutrients.P_Colwell, "P_Colwell");
            fa.PBI_PCol = FormatNutrient(nutrients.PBI_PCol, "PBI_PCol");
            fa.Ca_cmol = FormatNutrient(nutrients.Ca_cmol, "Ca_cmol");
            fa.Mg_cmol = FormatNutrient(nutrients.Mg_cmol, "Mg_cmol");
            fa.K_cmol = FormatNutrient(nutrients.K_cmol, "K_cmol");
            fa.Na_cmol = FormatNutrient(nutrients.Na_cmol, "Na_cmol");
            fa.GTRI = FormatNutrient(nutrients.GTRI, "GTRI");
            fa.ECR = FormatNutrient(nutrients.ECR, "ECR");
            fa.Exchangeable_Acidity = FormatNutrient(nutrients.Exchangeable_Acidity, "Exchangeable_Acidity");
            fa.Exchangeable_Al = FormatNutrient(nutrients.Exchangeable_Al, "Exchangeable_Al");
            fa.Exchangeable_H = FormatNutrient(nutrients.Exchangeable_H, "Exchangeable_H");
            fa.ECE = FormatNutrient(nutrients.ECE, "ECE");
            fa.TDS = FormatNutrient(nutrients.TDS, "TDS");
            // The formatted depth is stored on the row and also drives the inch range used in the
            // pound conversions below.
            fa.SampleDepth = SoilTestHelper.CreateFormattedSampleDepth(nutrients.SampleDepth, defaultSoilTestDepth0, defaultSoilTestDepth1, defaultSoilTestDepthUnit);
            var (startDepthInches, stopDepthInches) = SoilTestHelper.GetSampleDepthInInches(fa.SampleDepth, 8, 24);

            // Converts each consolidated value to pounds using its own unit and the row's start
            // and stop depths in inches.
            var NO3_Consolidated_lb = UnitConversion.ConvertNutrientToPounds(nutrients.NO3_Consolidated, nutrients.NO3_ConsolidatedUnit, startDepthInches, stopDepthInches);
            fa.NO3_Consolidated_lb = FormatNutrient(NO3_Consolidated_lb, "NO3_Consolidated_lb");
            var S_Consolidated_lb = UnitConversion.ConvertNutrientToPounds(nutrients.S_Consolidated, nutrients.S_ConsolidatedUnit, startDepthInches, stopDepthInches);
            fa.S_Consolidated_lb = FormatNutrient(S_Consolidated_lb, "S_Consolidated_lb");
            var Cl_Consolidated_lb = UnitConversion.ConvertNutrientToPounds(nutrients.Cl_Consolidated, nutrients.Cl_ConsolidatedUnit, startDepthInches, stopDepthInches);
            fa.Cl_Consolidated_lb = FormatNutrient(Cl_Consolidated_lb, "Cl_Consolidated_lb");

            // Takes every test in the area, not only the selected depth. The N values per year
            // below come from these tests.
            var soilTests = (from ISoilTest row in field.ISoilTestsForFieldArea(fieldAreaID) select row).ToList<ISoilTest>();
            int i = 0;
            foreach (var nYear in MostRecentThreeNYears)
            {
                var N = field.IGetNForFieldAreaAndYear(soilTests, nYear);
                // Rounded to zero decimal places before display.
                N = DoubleString_Helper.LimitDecimals(N, 0);
                // Only the first three years are written to N1 to N3, matching the NYear1 to
                // NYear3 labels set per field.
                if (i == 0) fa.N1 = N;
                else if (i == 1) fa.N2 = N;
                else if (i == 2) fa.N3 = N;
                i++;
            }


            return fa;
        }


        private static string FormatNutrient(string value, string nutrient)
        {
            string result;
            string nutrientDisplayFormat;
            // Lookup is by lower-cased name. Names with a depth suffix usually miss and fall back
            // to the default format for the full name.
            if (columnDisplayFormatLookup.TryGetValue(nutrient.ToLowerInvariant(), out nutrientDisplayFormat))
            {
                result = SoilTestHelper.FormatNutrientValue(value, nutrientDisplayFormat);
            }
            else
            {
                result = SoilTestHelper.FormatNutrientValue(value, SoilTestHelper.DetermineNutrientDisplayFormat(nutrient, null));
            }

            return result;
        }
        #endregion

        #region inherited abstact methods

        /// <summary>
        /// Generates an xsl file for the report based on the selected report fields.
        /// Note that GenerateXSL must be called BEFORE LoadSoilTestReport.
        /// </summary>

        public void GenerateXSL(ISoilTestReport soilTestReport, SoilTestReportType soilTestReportType, ISoilTestReportFormat soilTestReportFormat)
        {
            // Clears resources from any earlier call so only the stylesheet chosen here is used.
            xslFileResources.Clear();

            // Custom reports use the fixed SoilTestReport1 stylesheet and leave xslFileName empty.
            if (soilTestReportType == SoilTestReportType.Custom)
            {
                xslFileName = "";
                xslFileResources.Add("SoilTestReport/SoilTestReport1.xsl");

                return;
            }
            // A and L reports use their own fixed stylesheet, named in both xslFileName and the
            // resources.
            if (soilTestReportType == SoilTestReportType.AandL)
            {
                xslFileName = "SoilTestReport_AandL.xsl";
                xslFileResources.Add("SoilTestReport/SoilTestReport_AandL.xsl");

                return;
            }

            var styleSheet = new SoilTestReportStyleSheet();

            // All other types write a stylesheet into the temp directory, built from the format's
            // columns and report comment.
            xslFileName = System.IO.Path.Combine(TempDirectoryPath, "SoilTestReport.xsl");

            styleSheet.SaveAs(xslFileName, ISoilTestReportFormat_Manager.ReportColumns(soilTestReportFormat), ISoilTestReportFormat_Manager.GetReportComment(soilTestReportFormat));
        }


        #endregion

    }
}
