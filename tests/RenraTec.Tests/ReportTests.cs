using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using RenraTec.Models;
using RenraTec.Reports;
using Xunit;

namespace RenraTec.Tests
{
    /// <summary>
    /// Each report is loaded from the app's data (or given its rows), printed the app's way
    /// (XML, stylesheet, XSL-FO, fop) and its values are looked for in the PDF's text.
    /// </summary>
    public class ReportTests
    {
        /// <summary>
        /// Any interface of the data layer: members named in `values` answer with those values,
        /// others with "", an empty list, another such object or the default.
        /// </summary>
        public class Fake : DispatchProxy
        {
            /// <summary>
            /// An anonymous object whose property names match the interface's member names. It may
            /// be null.
            /// </summary>
            object values;

            public static T Of<T>(object values = null) => (T)Of(typeof(T), values);

            /// <summary>
            /// The non-generic form lets Invoke make fakes for return types that are known only at
            /// run time.
            /// </summary>
            static object Of(Type type, object values)
            {
                var fake = Create(type, typeof(Fake));
                ((Fake)fake).values = values;
                return fake;
            }

            protected override object Invoke(MethodInfo method, object[] args)
            {
                // Getters (get_X) and methods (X) alike look up property X on values, and any call
                // arguments are ignored. A null value falls through to the defaults below.
                var value = values?.GetType().GetProperty(method.Name.Replace("get_", ""))?.GetValue(values);
                if (value != null) return value;
                var type = method.ReturnType;
                if (type == typeof(string)) return "";
                // List<> return types get an empty list, so a report's loops over children run
                // zero times.
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
                // Interface return types get a new fake with no values, so chains such as
                // user.IContact.FullName give "" rather than a null reference.
                if (type.IsInterface) return Of(type, null);
                // Other value types get their zero value, and void or any other class type gets
                // null.
                return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
            }
        }

        /// <summary>
        /// Each call points the daily temp folder, where reports write, at a new temporary
        /// directory.
        /// </summary>
        static ICRDataContext DataContext() => Fake.Of<ICRDataContext>(new { TempDirectoryDaily = new FilePathApp(Directory.CreateTempSubdirectory().FullName) });

        static IContact Consultant() => Fake.Of<IContact>(new { FullName = "Dana Agronomist", Cellular = "555-0101" });

        static IClientDeviceUser User() => Fake.Of<IClientDeviceUser>(new { IContact = Consultant() });

        static IFarm Farm() => Fake.Of<IFarm>(new { FarmName = "Maple Creek Farm", TimeZone = "UTC" });

        /// <summary>Prints the report as the app does and returns the PDF's text.</summary>
        static string PrintedText(GenericReport report)
        {
            var pdfPath = report.PrintPDF();
            Assert.True(File.Exists(pdfPath), "no PDF was written");
            // With "-", pdftotext writes the text to standard output. The output is read to the
            // end before WaitForExit.
            var pdftotext = Process.Start(new ProcessStartInfo("pdftotext") { ArgumentList = { pdfPath, "-" }, RedirectStandardOutput = true });
            var text = pdftotext.StandardOutput.ReadToEnd();
            pdftotext.WaitForExit();
            return text;
        }

        [Fact]
        public void FieldHistoryReportShowsTheFieldAndItsCrops()
        {
            var planting = Fake.Of<ICropPlanting>(new { CropYear = 2023, PlantingDescription = "Canola InVigor", Acres = 150.25 });
            // Supplied values are returned unconverted, so each one must already have the member's
            // type; the L suffix makes 158 a long.
            var field = Fake.Of<IField>(new { FieldName = "North Quarter", LandLocation = "NW-12-34-5-W3", AcresNominal = 158L, ICropPlantings = new List<ICropPlanting> { planting } });
            var history = Fake.Of<IFieldHistoryReport>(new { IFarm = Farm(), IFieldHistoryReportFields = new List<IFieldHistoryReportField> { Fake.Of<IFieldHistoryReportField>(new { IField = field }) } });

            var report = new FieldHistoryReportXML();
            report.LoadReport(DataContext(), history, User());
            var text = PrintedText(report);

            // Besides the supplied values, the title and the consultant's name must appear; the
            // name is reached through User().IContact.
            foreach (var value in new[] { "Field History Report", "Maple Creek Farm", "North Quarter", "NW-12-34-5-W3", "158", "Canola InVigor", "150.25", "Dana Agronomist" })
                Assert.Contains(value, text);
        }

        [Fact]
        public void TissueTestReportShowsEachTestOfEachField()
        {
            var test = Fake.Of<ITissueTest>(new { SampleID = "TT-0042", LabNumber = "L7781", N_Percent = "4.35", Zn_ppm = "27.5", ITissueTestFieldArea = Fake.Of<ITissueTestFieldArea>(new { FieldArea = "Zone 3,4" }) });
            // Fake ignores arguments, so the tests list is returned for every field on the report.
            var tissueTestReport = Fake.Of<ITissueTestReport>(new { IFarm = Farm(), IFieldsOnReport = new List<IField> { Fake.Of<IField>(new { FieldName = "Home Quarter" }) }, IGetTissueTestsOnReportForField = new List<ITissueTest> { test } });

            var report = new TissueTestReportXML();
            report.LoadReport(DataContext(), tissueTestReport, User());
            var text = PrintedText(report);

            foreach (var value in new[] { "Tissue Test Report", "Maple Creek Farm", "Home Quarter", "TT-0042", "L7781", "Zone 3,4", "4.35", "27.5" })
                Assert.Contains(value, text);
        }

        [Fact]
        public void FertilityPlanReportShowsItsFieldsUnderItsGeneratedStylesheet()
        {
            var field = Fake.Of<IField>(new { FieldName = "South Half", LandLocation = "SE-3-21-9-W2" });
            var planting = Fake.Of<ICropPlanting>(new { IField = field, Acres = 312.5, PlantingDescription = "Durum" });
            var plan = Fake.Of<IFertilityPlan>(new { IFarm = Farm(), FertilityPlanTitle = "Spring 2024", CropYear = 2024, IFertilityPlanCropPlantings = new List<IFertilityPlanCropPlanting> { Fake.Of<IFertilityPlanCropPlanting>(new { ICropPlanting = planting }) } });

            var report = new CropFertilityPlanReportXML();
            // The fertility plan is loaded with the consultant directly and Guid.Empty, and
            // GenerateXSL then builds its stylesheet for A4 before printing.
            report.LoadCropFertilityPlanReport(DataContext(), plan, Consultant(), Guid.Empty);
            report.GenerateXSL(XSLFO_PageSize.A4);
            var text = PrintedText(report);

            // The heading "South Half - Durum" joins the field's name with its planting's
            // description.
            foreach (var value in new[] { "Maple Creek Farm", "Spring 2024", "South Half - Durum", "SE-3-21-9-W2", "312.5" })
                Assert.Contains(value, text);
        }

        [Fact]
        public void VariableRateMapReportShowsTheFieldAndItsSoilTests()
        {
            // This report takes plain row objects and an XSL file name instead of fakes. Its
            // TempDirectoryPath is set directly rather than taken from a data context.
            var field = new VariableRateMapReportField { FieldName = "West Flats", CurrentCrop = "Spring Wheat", Product1 = "MAP 11-52-0" };
            field.SoilTests.Add(new VariableRateMapReportSoilTest { FieldAreaName = "Zone 5,6", PercentOfField = "18", P = "9", NO3_0_6 = "41" });
            var report = new VariableRateMapReportXML("VariableRateMaps.xsl");
            report.TempDirectoryPath = Directory.CreateTempSubdirectory().FullName;
            report.Fields.Add(field);
            var text = PrintedText(report);

            foreach (var value in new[] { "Variable Rate Maps", "West Flats", "Spring Wheat", "MAP 11-52-0", "Zone 5,6", "18", "41" })
                Assert.Contains(value, text);
            // A second print never overwrites the first: it is numbered.
            Assert.EndsWith("MAPSReport" + ReportsHelper.ShortDate() + "(1).pdf", report.PrintPDF());
        }

        [Fact]
        public void SoilTestReportShowsTheFormatsColumnsForEachFieldArea()
        {
            // The format supplies the P and K columns, and their descriptions must appear as the
            // headings in the PDF.
            var format = Fake.Of<ISoilTestReportFormat>(new { ISoilTestReportFormat_Data = new SoilTestReportFormat_Data_V2 { Columns = { new SoilTestReportFormat_Column_V1 { ColumnName = "P", ColumnDescription = "Phosphorus" }, new SoilTestReportFormat_Column_V1 { ColumnName = "K", ColumnDescription = "Potassium" } } } });
            var nutrients = new NutrientsSummaryList { P_Consolidated = "17", K = "385" };
            var field = Fake.Of<IField>(new { FieldName = "River Lot", IGetActiveFieldAreas = new List<string> { "Knoll" }, IGetMostRecentNutrientsForFieldArea_SubSoilCompatibility = nutrients });
            var soilTestReport = Fake.Of<ISoilTestReport>(new { IFarm = Farm(), ReportDate = new DateTime(2024, 11, 1), ISoilTestReportFields = new List<ISoilTestReportField> { Fake.Of<ISoilTestReportField>(new { IField = field }) } });

            var report = new SoilTestReportXML();
            // This test generates the stylesheet from the report and format before the data is
            // loaded.
            report.GenerateXSL(soilTestReport, SoilTestReportType.Agvise, format);
            report.LoadSoilTestReport(DataContext(), SoilTestReportType.Agvise, soilTestReport, format, User(), SoilTestSampleType.All, "", "");
            var text = PrintedText(report);

            foreach (var value in new[] { "Maple Creek Farm", "River Lot", "Knoll", "Phosphorus", "Potassium", "17", "385" })
                Assert.Contains(value, text);
        }
    }
}
