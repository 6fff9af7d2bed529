using RenraTec.Reports;
using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    /// <summary>
    /// Field interface
    /// </summary>
    public interface IField : IComparable<IField>
    {
        #region Properties

        /// <summary>
        /// FieldID property
        /// </summary>
        Guid FieldID { get; set; }

        /// <summary>
        /// FieldName Property
        /// </summary>
        string FieldName { get; set; }

        /// <summary>
        /// LandLocation Property
        /// </summary>
        string LandLocation { get; set; }

        /// <summary>
        /// AcresNominal Property
        /// </summary>
        long AcresNominal { get; set; }

        /// <summary>
        /// AcresGPS Property
        /// </summary>
        double AcresGPS { get; set; }

        /// <summary>
        /// FileSyncDirectoryName Property
        /// </summary>
        string FileSyncDirectoryName { get; set; }

        /// <summary>
        /// VRWarnings Property
        /// </summary>
        string VRWarnings { get; set; }

        /// <summary>
        /// TestField Property
        /// </summary>
        bool TestField { get; set; }

        /// <summary>
        /// Used to determine if of this object has been fetched from the database
        /// </summary>
        bool ExistsInDatabase { get; set; }

        /// <summary>
        /// Identifier of a soil survey polygon linked to this field; stored as a long, unlike the
        /// Guid keys used elsewhere.
        /// </summary>
        long SoilSurveyPolygonID { get; set; }

        /// <summary>
        /// Unit for AcresNominal and AcresGPS, kept as free text.
        /// </summary>
        string AcresUnit { get; set; }
        #endregion

        #region Methods 

        /// <summary>
        /// Gets child FieldHydrology object
        /// </summary>
        /// <returns></returns>
        IFieldHydrology FieldHydrology();

        /// <summary>
        /// Gets child FieldSoilProperties object
        /// </summary>
        /// <returns></returns>
        IFieldSoilProperties FieldSoilProperties();

        /// <summary>
        /// Gets child VariableRatePrescriptions
        /// </summary>
        /// <returns></returns>
        List<IVariableRatePrescription> IVariableRatePrescriptions();

        /// <summary>
        /// Gets child CropPlanting
        /// </summary>
        /// <returns></returns>
        List<ICropPlanting> ICropPlantings();

        /// <summary>
        /// Returns only the crop plantings for the given CropYear, where ICropPlantings returns all
        /// of them.
        /// </summary>
        List<ICropPlanting> ICropPlantingsForYear(int CropYear);

        /// <summary>
        /// Gets child FieldOwner
        /// </summary>
        /// <returns></returns>
        List<IFieldOwner> IFieldOwners();

        /// <summary>
        /// Returns the active FieldAreas
        /// </summary>
        /// <returns></returns>
        List<string> IGetActiveFieldAreas();

        /// <summary>
        /// Gets max n year from soil tests that have a sampledate before or on the report date.
        /// </summary>
        /// <param name="reportDate"></param>
        /// <returns></returns>
        int IGetMaxSoilTestNYear(DateTime reportDate, List<string> soilTestFieldAreaNames);

        /// <summary>
        /// Gets the most recent three soil test n years
        /// </summary>
        /// <param name="maxNYear"></param>
        /// <returns></returns>
        List<int> IGetMostRecentThreeSoilTestNYears(int maxNYear);

        /// <summary>
        /// Returns the most recent sample date from any field area for the field.
        /// </summary>
        /// <returns></returns>
        Nullable<DateTime> IMostRecentSoilTestDate(bool includeVRMR);

        /// <summary>
        /// Fetches most recent soil test with sampledate before or on date specified from field area.
        /// </summary>
        /// <param name="soilTestFieldAreaID"></param>
        /// <param name="reportDate"></param>
        /// <returns></returns>
        ISoilTest IMostRecentSoilTestForFieldAreaAtDate(Guid soilTestFieldAreaID, DateTime reportDate);

        /// <summary>
        /// Overload that picks from a soil test list the caller already holds instead of fetching
        /// by field area ID. Pass the list from ISoilTestsForFieldArea to avoid a second lookup
        /// when several dates are checked.
        /// </summary>
        ISoilTest IMostRecentSoilTestForFieldAreaAtDate(List<ISoilTest> fieldAreaSoilTests, DateTime ReportDate);

        /// <summary>
        /// Fetches most recent complete soil test (with nutrient results) with sampledate before or on date specified from field area.
        /// </summary>
        /// <param name="soilTestFieldAreaID"></param>
        /// <param name="reportDate"></param>
        /// <returns></returns>
        ISoilTest IMostRecentCompleteSoilTestForFieldAreaAtDate(Guid soilTestFieldAreaID, DateTime reportDate);

        /// <summary>
        /// Gets SampleID for most recent soil test at a field area.
        /// </summary>
        /// <param name="soilTestFieldAreaID"></param>
        /// <returns></returns>
        SoilTestSampleIDInfo ISoilTestSampleName(Guid soilTestFieldAreaID);

        /// <summary>
        /// Loads the data for the given SubSoilCompatibility report structure for all soil tests
        /// </summary>
        /// <param name="reportDate"></param>
        /// <param name="soilTestFieldAreaID"></param>
        /// <param name="nYear"></param>
        /// <returns></returns>
        NutrientsSummaryList IGetMostRecentNutrientsForFieldArea_SubSoilCompatibility(DateTime reportDate,
            Guid soilTestFieldAreaID, string nYear);

        /// <summary>
        /// Returns the most recent soil test results available from which each nutrient value to get the most recent nutrient values for each nutrient
        /// </summary>
        /// <param name="ReportDate"></param>
        /// <param name="SoilTestFieldAreaID"></param>
        /// <param name="targetSampleDepth"></param>
        /// <param name="NYear"></param>
        /// <param name="defaultSoilTestDepth0"></param>
        /// <param name="defaultSoilTestDepth1"></param>
        /// <param name="defaultSoilTestDepthUnit"></param>
        /// <returns></returns>
        NutrientsSummaryList IGetMostRecentNutrientsForFieldArea(DateTime ReportDate, Guid SoilTestFieldAreaID,
            string targetSampleDepth, string NYear, long defaultSoilTestDepth0, long defaultSoilTestDepth1,
            string defaultSoilTestDepthUnit);

        /// <summary>
        /// Returns every soil test for one field area. The result can feed IGetNForFieldAreaAndYear
        /// and the list overload of IMostRecentSoilTestForFieldAreaAtDate.
        /// </summary>
        List<ISoilTest> ISoilTestsForFieldArea(Guid soilTestFieldAreaID);

        /// <summary>
        /// Returns NYear from the latest fully complete soil test for name with input nYear
        /// </summary>
        /// <param name="nYear"></param>
        /// <returns></returns>
        string IGetNForFieldAreaAndYear(List<ISoilTest> allSoilTestsForFieldArea, int nYear);

        /// <summary>
        /// Returns a text description of the crop for the given crop year. The year is an int and
        /// has the same meaning as CropYear in ICropPlantingsForYear.
        /// </summary>
        string ICropDescriptionForYear(int cropYear);

        /// <summary>
        /// Gets SampleID for most recent tissue test at a field area.
        /// </summary>
        /// <param name="tissueTestFieldAreaID"></param>
        /// <returns></returns>
        TissueTestSampleIDInfo ITissueTestSampleName(Guid tissueTestFieldAreaID);

        /// <summary>
        /// Gets spray FieldWorkOrders
        /// </summary>
        /// <returns></returns>
        List<IFieldWorkOrder> ISprayWorkOrders();

        #endregion
    }
}
