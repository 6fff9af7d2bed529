/*
 * Round-trips one soil-test record through the repository from the shared data context. The test
 * creates a new record and fills every property with a distinct value, then saves it. It reads the
 * record back by its ID and compares each property, then deletes the record. The steps depend on
 * this order: the read needs the saved record, and the delete needs the object returned by the
 * read.
 */
using RenraTec.Models;
using System;

namespace BelroVan
{
    /// <summary>
    /// Declares no fields, so the test method below shares nothing with other tests except the data
    /// context it takes from Models_UnitTest_Setup.
    /// </summary>
    [CRTestFixture]
    public class SoilTest_UnitTest
    {
        /// <summary>
        /// Parameterless and does nothing; the test method creates all the data it uses.
        /// </summary>
        public SoilTest_UnitTest()
        {
        }
        /// <summary>
        /// Runs create, read and delete in one method, in that order, so the read finds the saved
        /// row and the delete removes it. The test checks the record only by reading it back and
        /// comparing each property.
        /// </summary>
        [CRTest]
        public void SoilTest_CRUD_UnitTest()
        {
            // The test takes its context from the static Models_UnitTest_Setup.DataContext rather
            // than building its own. It therefore reads and writes whatever store that context is
            // bound to, and needs the context to be ready before it runs.
            CRDataContext dc = Models_UnitTest_Setup.DataContext;
            // A fresh key on each run keeps this record apart from rows left by earlier runs.
            // GetByID later looks the record up by this exact value.
            Guid soilTestID1 = Guid.NewGuid();
            // Every related ID is a new random Guid. A match on readback therefore cannot come
            // from a default value or from another row.
            Guid soilTestFieldAreaID1 = Guid.NewGuid(); Guid soilTestFieldAreaID2 = Guid.NewGuid();
            Guid soilTestSampleNameID1 = Guid.NewGuid(); Guid soilTestSampleNameID2 = Guid.NewGuid();
            Guid fieldID1 = Guid.NewGuid(); Guid fieldID2 = Guid.NewGuid();
            Guid gpsLocationID1 = Guid.NewGuid(); Guid gpsLocationID2 = Guid.NewGuid();
            Guid importedByFarmContactID1 = Guid.NewGuid(); Guid importedByFarmContactID2 = Guid.NewGuid();
            Guid variableRatePrescriptionID1 = Guid.NewGuid(); Guid variableRatePrescriptionID2 = Guid.NewGuid();
            Guid soilTestImportID1 = Guid.NewGuid(); Guid soilTestImportID2 = Guid.NewGuid();
            // All the steps below go through this repository, which is typed to ISoilTest:
            // CreateNew, then Save on the instance, then GetByID and Delete.
            IRepository<ISoilTest> repo = dc.GetSoilTestRepository();
            // CreateNew returns an instance whose properties the test then sets one by one before
            // anything is saved.
            ISoilTest test1 = repo.CreateNew();
            // The test sets the primary key itself so it knows the key later and can pass
            // soilTestID1 to GetByID.
            test1.SoilTestID = soilTestID1;
            test1.SoilTestFieldAreaID = soilTestFieldAreaID1;
            test1.SoilTestSampleNameID = soilTestSampleNameID1;
            test1.FieldID = fieldID1;
            test1.GPSLocationID = gpsLocationID1;
            test1.SoilTestSampleNameRaw = "raw1";
            test1.ReportNumber = "rn1";
            // ReportDate is three days in the past and ImportDate is one day ahead. Because the
            // two dates differ, swapping the two columns would show up in the assertions.
            test1.ReportDate = DateTime.UtcNow.AddDays(-3);
            // PercentOfField is a double, and the value 101 is above 100. The assertion after the
            // read expects exactly 101d back, so any clamping or range check on save would fail
            // the test.
            test1.PercentOfField = 101d;
            test1.ImportPath = "importPath1";
            test1.ImportType = "importType1";
            test1.ImportFileName = "importfilename1";
            test1.ImportDate = DateTime.UtcNow.AddDays(1);
            test1.ImportDescription = "importdescription1";
            // UseForNYear and OMPercent are string properties even though these test values are
            // digits, so the read compares them as the strings "2001" and "11".
            test1.UseForNYear = "2001";
            test1.OMPercent = "11";
            // Each lab value is a string built from its own property name plus a suffix, for
            // example "p1" for P and "k1" for K. If two columns were mapped to each other, the
            // read would return the wrong text and the assertion for that property would fail.
            test1.P = "p1";
            test1.pH = "ph1";
            test1.NO3 = "no3_1";
            test1.K = "k1";
            test1.Cu = "cu1";
            test1.B = "b1";
            test1.Mn = "mn1";
            test1.Zn = "zn1";
            test1.S = "s1";
            test1.Cl = "cl1";
            test1.Salinity = "salinity1";
            test1.Texture = "texture1";
            // NO3_0_12ppm is set to a number rather than a string, so its check after the read
            // compares against the numeric value 1111.
            test1.NO3_0_12ppm = 1111;
            test1.BrayP1_ppm = "brayP1_ppm1";
            test1.Magnesium_ppm = "magnesium_ppm1";
            test1.Calcium_ppm = "calcium_ppm1";
            test1.Iron_ppm = "iron_ppm1";
            test1.Aluminum_ppm = "aluminum_ppm1";
            test1.Na_ppm = "na_ppm1";
            test1.P_SaturationPercent = "p_SaturationPercent1";
            test1.Mg_Percent = "mg_Percent1";
            test1.Ca_Percent = "ca_Percent1";
            test1.H_Percent = "h_Percent1";
            test1.Na_Percent = "na_Percent1";
            test1.K_Percent = "k_Percent1";
            test1.SampleDepth = "sampleDepth1";
            test1.LabNumber = "labNumber1";
            test1.pH_Buffer = "pH_Buffer1";
            test1.KperMg = "kperMg1";
            test1.CEC = "cEC1";
            test1.NO3SubSoil = "nO3SubSoil1";
            test1.SalinitySubSoil = "salinitySubSoil1";
            test1.Bicarb = "bicarb1";
            test1.P_Olsen = "p_Olsen1";
            test1.P_MK = "p_MK1";
            test1.S_SubSoil_ppm = "s_SubSoil_ppm1";
            // ImportedByFarmContactID and VariableRatePrescriptionID take the first Guid of their
            // pairs. The read compares them against those same Guid variables.
            test1.ImportedByFarmContactID = importedByFarmContactID1;
            test1.VariableRatePrescriptionID = variableRatePrescriptionID1;
            test1.NO3_0_6 = "no3_0_6_1";
            test1.NO3_6_24 = "no3_6_24_1";
            test1.Total_N = "total_n_1";
            test1.VAST = "vast1";
            test1.SLAN = "slan1";
            test1.ExcessLime = "excesslime1";
            test1.PH_SubSoil = "ph_subsoil1";
            test1.Solvita = "solvita1";
            test1.H2O_Nitrate = "h2o_nitrate1";
            test1.H2O_Ammoniacal = "h2o_ammoniacal1";
            test1.CN_Ratio = "cn_ratio1";
            test1.Organic_N_WEON = "organic_n_weon1";
            test1.Inorganic_N = "inorganic_n1";
            test1.MacWEON = "macweon1";
            test1.WEOC = "weoc1";
            test1.Total_Est_N_Release = "total_est_n_release1";
            test1.Total_P_H3A = "total_p_h3a1";
            test1.Inorganic_P_H3A = "inorganic_p_h3a1";
            test1.Organic_P_H3A = "organic_p_h3a1";
            test1.Available_P2O5 = "available_p2o51";
            test1.K_H3A = "k_h3a1";
            test1.Ca_H3A = "ca_h3a1";
            test1.Ca_Sat = "ca_sat1";
            test1.Fe_H3A = "fe_h3a1";
            test1.Al_H3A = "al_h3a1";
            test1.Fe_and_Al_Factor = "fe_and_al_factor1";
            test1.CropStage = "cropStage1";
            test1.ZoneID = "zoneID1";
            test1.LayerID = "layerID1";
            test1.SampleID = "sampleID1";
            test1.TestPackage = "testPackage1";
            // SoilTestImportID takes soilTestImportID1, so the import link is checked the same way
            // as the other IDs.
            test1.SoilTestImportID = soilTestImportID1;
            // From here on the values use an underscore before the suffix, such as "acid_sat_1".
            // Each still differs from every other value the test assigns.
            test1.Acid_Sat = "acid_sat_1";
            test1.Ca_Colon_Mg = "ca_colon_mg_1";
            test1.Ca_Plus_Mg_Over_K = "ca_plus_mg_over_k_1";
            test1.Cl_ppm = "cl_ppm_1";
            test1.Clay_Percent = "clay_percent_1";
            test1.Density = "density_1";
            test1.Exch_Acid_KCl = "exch_acid_kcl_1";
            test1.Mg_Colon_K = "mg_colon_k_1";
            test1.Mo_ppm = "mo_ppm_1";
            test1.Na_Colon_K = "na_colon_k_1";
            test1.S_ppm = "s_ppm_1";
            test1.S_SubSoil_lb = "s_subsoil_lb_1";
            test1.S_Value = "s_value_1";
            test1.Test_Units = "test_units_1";
            // Save is the only write before the read. Without it, GetByID(soilTestID1) would have
            // no stored record to return.
            test1.Save();

            // test2 is obtained separately by key, and most assertions compare it with literals
            // rather than with test1. Values that the store changed on the way in or out therefore
            // show up as mismatches. A null result would throw on the first property access below.
            ISoilTest test2 = repo.GetByID(soilTestID1);
            // CRAssert.AreEqual takes the expected value first, then the actual value from test2,
            // then a message naming the property.
            CRAssert.AreEqual(soilTestID1, test2.SoilTestID, "SoilTestDB_CRUD_UnitTest test2.soilTestID != soilTestID1");
            CRAssert.AreEqual(soilTestFieldAreaID1, test2.SoilTestFieldAreaID, "SoilTestDB_CRUD_UnitTest test2.soilTestFieldAreaID != soilTestFieldAreaID1");
            CRAssert.AreEqual(soilTestSampleNameID1, test2.SoilTestSampleNameID, "SoilTestDB_CRUD_UnitTest test2.soilTestSampleNameID != soilTestSampleNameID1");
            CRAssert.AreEqual(fieldID1, test2.FieldID, "SoilTestDB_CRUD_UnitTest test2.fieldID != fieldID1");
            CRAssert.AreEqual(gpsLocationID1, test2.GPSLocationID, "SoilTestDB_CRUD_UnitTest test2.gpsLocationID != gpsLocationID1");
            CRAssert.AreEqual("raw1", test2.SoilTestSampleNameRaw, "SoilTestDB_CRUD_UnitTest test2.soilTestSampleNameRaw != 'raw1'");
            CRAssert.AreEqual("rn1", test2.ReportNumber, "SoilTestDB_CRUD_UnitTest test2.reportNumber != 'rn1'");
            // The dates are compared with test1's own properties, not with a new UtcNow, because
            // the clock has moved on since the assignment. The check passes only if the store
            // returns the same DateTime value that was set.
            CRAssert.AreEqual(test1.ReportDate, test2.ReportDate, "SoilTestDB_CRUD_UnitTest test2.reportDate != rest1.ReportDate");
            // The expected value is 101d, which matches the double assigned before the save. An
            // integer literal here would be a different boxed type from the double the property
            // returns.
            CRAssert.AreEqual(101d, test2.PercentOfField, "SoilTestDB_CRUD_UnitTest test2.percentOfField != 101");
            CRAssert.AreEqual("importPath1", test2.ImportPath, "SoilTestDB_CRUD_UnitTest test2.importPath != 'importPath1'");
            CRAssert.AreEqual("importType1", test2.ImportType, "SoilTestDB_CRUD_UnitTest test2.importType != 'importType1'");
            CRAssert.AreEqual("importfilename1", test2.ImportFileName, "SoilTestDB_CRUD_UnitTest test2.importFileName != 'importfilename1'");
            // ImportDate, like ReportDate, is compared with test1's value, which was computed once
            // at assignment.
            CRAssert.AreEqual(test1.ImportDate, test2.ImportDate, "SoilTestDB_CRUD_UnitTest test2.importDate != test1.importDate");
            CRAssert.AreEqual("importdescription1", test2.ImportDescription, "SoilTestDB_CRUD_UnitTest test2.importDescription != 'importdescription1'");
            CRAssert.AreEqual("2001", test2.UseForNYear, "SoilTestDB_CRUD_UnitTest test2.UseForNYear != '2001'");
            CRAssert.AreEqual("11", test2.OMPercent, "SoilTestDB_CRUD_UnitTest test2.OMPercent != '11'");
            CRAssert.AreEqual("p1", test2.P, "SoilTestDB_CRUD_UnitTest test2.P != 'p1'");
            CRAssert.AreEqual("ph1", test2.pH, "SoilTestDB_CRUD_UnitTest test2.pH != 'ph1'");
            CRAssert.AreEqual("no3_1", test2.NO3, "SoilTestDB_CRUD_UnitTest test2.NO3 != 'no3_1'");
            CRAssert.AreEqual("k1", test2.K, "SoilTestDB_CRUD_UnitTest test2.K != 'k1'");
            CRAssert.AreEqual("cu1", test2.Cu, "SoilTestDB_CRUD_UnitTest test2.cu != 'cu1'");
            CRAssert.AreEqual("b1", test2.B, "SoilTestDB_CRUD_UnitTest test2.b != 'b1'");
            CRAssert.AreEqual("mn1", test2.Mn, "SoilTestDB_CRUD_UnitTest test2.mn != 'mn1'");
            CRAssert.AreEqual("zn1", test2.Zn, "SoilTestDB_CRUD_UnitTest test2.zn != 'zn1'");
            CRAssert.AreEqual("s1", test2.S, "SoilTestDB_CRUD_UnitTest test2.s != 's1'");
            CRAssert.AreEqual("cl1", test2.Cl, "SoilTestDB_CRUD_UnitTest test2.cl != 'cl1'");
            CRAssert.AreEqual("salinity1", test2.Salinity, "SoilTestDB_CRUD_UnitTest test2.salinity != 'salinity1'");
            CRAssert.AreEqual("texture1", test2.Texture, "SoilTestDB_CRUD_UnitTest test2.texture != 'texture1'");
            // The expected value is 1111, the same numeric value assigned to NO3_0_12ppm before
            // the save.
            CRAssert.AreEqual(1111, test2.NO3_0_12ppm, "SoilTestDB_CRUD_UnitTest test2.nO3_0_12ppm != 1111");
            CRAssert.AreEqual("brayP1_ppm1", test2.BrayP1_ppm, "SoilTestDB_CRUD_UnitTest test2.brayP1_ppm != 'brayP1_ppm1'");
            CRAssert.AreEqual("magnesium_ppm1", test2.Magnesium_ppm, "SoilTestDB_CRUD_UnitTest test2.magnesium_ppm != 'magnesium_ppm1'");
            CRAssert.AreEqual("calcium_ppm1", test2.Calcium_ppm, "SoilTestDB_CRUD_UnitTest test2.calcium_ppm != 'calcium_ppm1'");
            CRAssert.AreEqual("iron_ppm1", test2.Iron_ppm, "SoilTestDB_CRUD_UnitTest test2.iron_ppm != 'iron_ppm1'");
            CRAssert.AreEqual("aluminum_ppm1", test2.Aluminum_ppm, "SoilTestDB_CRUD_UnitTest test2.aluminum_ppm != 'aluminum_ppm1'");
            CRAssert.AreEqual("na_ppm1", test2.Na_ppm, "SoilTestDB_CRUD_UnitTest test2.na_ppm != 'na_ppm1'");
            CRAssert.AreEqual("p_SaturationPercent1", test2.P_SaturationPercent, "SoilTestDB_CRUD_UnitTest test2.p_SaturationPercent != 'p_SaturationPercent1'");
            CRAssert.AreEqual("mg_Percent1", test2.Mg_Percent, "SoilTestDB_CRUD_UnitTest test2.mg_Percent != 'mg_Percent1'");
            CRAssert.AreEqual("ca_Percent1", test2.Ca_Percent, "SoilTestDB_CRUD_UnitTest test2.ca_Percent != 'ca_Percent1'");
            CRAssert.AreEqual("h_Percent1", test2.H_Percent, "SoilTestDB_CRUD_UnitTest test2.h_Percent != 'h_Percent1'");
            CRAssert.AreEqual("na_Percent1", test2.Na_Percent, "SoilTestDB_CRUD_UnitTest test2.na_Percent != 'na_Percent'");
            CRAssert.AreEqual("k_Percent1", test2.K_Percent, "SoilTestDB_CRUD_UnitTest test2.k_Percent != 'k_Percent1'");
            CRAssert.AreEqual("sampleDepth1", test2.SampleDepth, "SoilTestDB_CRUD_UnitTest test2.sampleDepth != 'sampleDepth1'");
            CRAssert.AreEqual("labNumber1", test2.LabNumber, "SoilTestDB_CRUD_UnitTest test2.labNumber != 'labNumber1'");
            CRAssert.AreEqual("pH_Buffer1", test2.pH_Buffer, "SoilTestDB_CRUD_UnitTest test2.pH_Buffer != 'pH_Buffer1'");
            CRAssert.AreEqual("kperMg1", test2.KperMg, "SoilTestDB_CRUD_UnitTest test2.kperMg != 'kperMg1'");
            CRAssert.AreEqual("cEC1", test2.CEC, "SoilTestDB_CRUD_UnitTest test2.cEC != 'cEC1'");
            CRAssert.AreEqual("nO3SubSoil1", test2.NO3SubSoil, "SoilTestDB_CRUD_UnitTest test2.nO3SubSoil != 'nO3SubSoil1'");
            CRAssert.AreEqual("salinitySubSoil1", test2.SalinitySubSoil, "SoilTestDB_CRUD_UnitTest test2.salinitySubSoil != 'salinitySubSoil1'");
            CRAssert.AreEqual("bicarb1", test2.Bicarb, "SoilTestDB_CRUD_UnitTest test2.bicarb != 'bicarb1'");
            CRAssert.AreEqual("p_Olsen1", test2.P_Olsen, "SoilTestDB_CRUD_UnitTest test2.p_Olsen != 'p_Olsen1'");
            CRAssert.AreEqual("p_MK1", test2.P_MK, "SoilTestDB_CRUD_UnitTest test2.p_MK != 'p_MK1'");
            CRAssert.AreEqual("s_SubSoil_ppm1", test2.S_SubSoil_ppm, "SoilTestDB_CRUD_UnitTest test2.s_SubSoil_ppm != 's_SubSoil_ppm1'");
            // These two IDs are checked against the same Guid variables that were assigned. A
            // fresh random value here would never match.
            CRAssert.AreEqual(importedByFarmContactID1, test2.ImportedByFarmContactID, "SoilTestDB_CRUD_UnitTest test2.importedByFarmContactID != importedByFarmContactID1");
            CRAssert.AreEqual(variableRatePrescriptionID1, test2.VariableRatePrescriptionID, "SoilTestDB_CRUD_UnitTest test2.variableRatePrescriptionID != variableRatePrescriptionID1");
            CRAssert.AreEqual("no3_0_6_1", test2.NO3_0_6, "SoilTestDB_CRUD_UnitTest test2.no3_0_6 != 'no3_0_6_1'");
            CRAssert.AreEqual("no3_6_24_1", test2.NO3_6_24, "SoilTestDB_CRUD_UnitTest test2.no3_6_24 != 'no3_6_24_1'");
            CRAssert.AreEqual("total_n_1", test2.Total_N, "SoilTestDB_CRUD_UnitTest test2.total_n != 'total_n_1'");
            CRAssert.AreEqual("vast1", test2.VAST, "SoilTestDB_CRUD_UnitTest test2.vast != 'vast1'");
            CRAssert.AreEqual("slan1", test2.SLAN, "SoilTestDB_CRUD_UnitTest test2.slan != 'slan1'");
            CRAssert.AreEqual("excesslime1", test2.ExcessLime, "SoilTestDB_CRUD_UnitTest test2.excesslime != 'excesslime1'");
            CRAssert.AreEqual("ph_subsoil1", test2.PH_SubSoil, "SoilTestDB_CRUD_UnitTest test2.ph_subsoil != 'ph_subsoil1'");
            CRAssert.AreEqual("solvita1", test2.Solvita, "SoilTestDB_CRUD_UnitTest test2.solvita != 'solvita1'");
            CRAssert.AreEqual("h2o_nitrate1", test2.H2O_Nitrate, "SoilTestDB_CRUD_UnitTest test2.h2o_nitrate != 'h2o_nitrate1'");
            CRAssert.AreEqual("h2o_ammoniacal1", test2.H2O_Ammoniacal, "SoilTestDB_CRUD_UnitTest test2.h2o_ammoniacal != 'h2o_ammoniacal1'");
            CRAssert.AreEqual("cn_ratio1", test2.CN_Ratio, "SoilTestDB_CRUD_UnitTest test2.cn_ratio != 'cn_ratio1'");
            CRAssert.AreEqual("organic_n_weon1", test2.Organic_N_WEON, "SoilTestDB_CRUD_UnitTest test2.organic_n_weon != 'organic_n_weon1'");
            CRAssert.AreEqual("inorganic_n1", test2.Inorganic_N, "SoilTestDB_CRUD_UnitTest test2.inorganic_n != 'inorganic_n1'");
            CRAssert.AreEqual("macweon1", test2.MacWEON, "SoilTestDB_CRUD_UnitTest test2.macweon != 'macweon1'");
            CRAssert.AreEqual("weoc1", test2.WEOC, "SoilTestDB_CRUD_UnitTest test2.weoc != 'weoc1'");
            CRAssert.AreEqual("total_est_n_release1", test2.Total_Est_N_Release, "SoilTestDB_CRUD_UnitTest test2.total_est_n_release != 'total_est_n_release1'");
            CRAssert.AreEqual("total_p_h3a1", test2.Total_P_H3A, "SoilTestDB_CRUD_UnitTest test2.total_p_h3a != 'total_p_h3a1'");
            CRAssert.AreEqual("inorganic_p_h3a1", test2.Inorganic_P_H3A, "SoilTestDB_CRUD_UnitTest test2.inorganic_p_h3a != 'inorganic_p_h3a1'");
            CRAssert.AreEqual("organic_p_h3a1", test2.Organic_P_H3A, "SoilTestDB_CRUD_UnitTest test2.organic_p_h3a != 'organic_p_h3a1'");
            CRAssert.AreEqual("available_p2o51", test2.Available_P2O5, "SoilTestDB_CRUD_UnitTest test2.available_p2o5 != 'available_p2o51'");
            CRAssert.AreEqual("k_h3a1", test2.K_H3A, "SoilTestDB_CRUD_UnitTest test2.k_h3a != 'k_h3a1'");
            CRAssert.AreEqual("ca_h3a1", test2.Ca_H3A, "SoilTestDB_CRUD_UnitTest test2.ca_h3a != 'ca_h3a1'");
            CRAssert.AreEqual("ca_sat1", test2.Ca_Sat, "SoilTestDB_CRUD_UnitTest test2.ca_sat != 'ca_sat1'");
            CRAssert.AreEqual("fe_h3a1", test2.Fe_H3A, "SoilTestDB_CRUD_UnitTest test2.fe_h3a != 'fe_h3a1'");
            CRAssert.AreEqual("al_h3a1", test2.Al_H3A, "SoilTestDB_CRUD_UnitTest test2.al_h3a != 'al_h3a1'");
            CRAssert.AreEqual("fe_and_al_factor1", test2.Fe_and_Al_Factor, "SoilTestDB_CRUD_UnitTest test2.fe_and_al_factor != 'fe_and_al_factor1'");
            CRAssert.AreEqual("cropStage1", test2.CropStage, "SoilTestDB_CRUD_UnitTest test2.cropStage != 'cropStage1'");
            CRAssert.AreEqual("zoneID1", test2.ZoneID, "SoilTestDB_CRUD_UnitTest test2.zoneID != 'zoneID1'");
            CRAssert.AreEqual("layerID1", test2.LayerID, "SoilTestDB_CRUD_UnitTest test2.layerID != 'layerID1'");
            CRAssert.AreEqual("sampleID1", test2.SampleID, "SoilTestDB_CRUD_UnitTest test2.sampleID != 'sampleID1'");
            CRAssert.AreEqual("testPackage1", test2.TestPackage, "SoilTestDB_CRUD_UnitTest test2.testPackage != 'testPackage1'");
            // SoilTestImportID is compared with soilTestImportID1, the Guid it was given before
            // the save.
            CRAssert.AreEqual(soilTestImportID1, test2.SoilTestImportID, "SoilTestDB_CRUD_UnitTest test2.soilTestImportID != soilTestImportID1");
            // The checks from here down cover the values with the underscore suffix, with one
            // assertion for each property assigned after SoilTestImportID.
            CRAssert.AreEqual("acid_sat_1", test2.Acid_Sat, "SoilTestDB_CRUD_UnitTest test2.Acid_Sat != 'acid_sat_1'");
            CRAssert.AreEqual("ca_colon_mg_1", test2.Ca_Colon_Mg, "SoilTestDB_CRUD_UnitTest test2.Ca_Colon_Mg != ca_colon_mg_1");
            CRAssert.AreEqual("ca_plus_mg_over_k_1", test2.Ca_Plus_Mg_Over_K, "SoilTestDB_CRUD_UnitTest test2.Ca_Plus_Mg_Over_K != 'ca_plus_mg_over_k_1'");
            CRAssert.AreEqual("cl_ppm_1", test2.Cl_ppm, "SoilTestDB_CRUD_UnitTest test2.Cl_ppm != 'cl_ppm_1'");
            CRAssert.AreEqual("clay_percent_1", test2.Clay_Percent, "SoilTestDB_CRUD_UnitTest test2.Clay_Percent != 'clay_percent_1'");
            CRAssert.AreEqual("density_1", test2.Density, "SoilTestDB_CRUD_UnitTest test2.Density != 'density_1'");
            CRAssert.AreEqual("exch_acid_kcl_1", test2.Exch_Acid_KCl, "SoilTestDB_CRUD_UnitTest test2.Exch_Acid_KCl != 'exch_acid_kcl_1'");
            CRAssert.AreEqual("mg_colon_k_1", test2.Mg_Colon_K, "SoilTestDB_CRUD_UnitTest test2.Mg_Colon_K != 'mg_colon_k_1'");
            CRAssert.AreEqual("mo_ppm_1", test2.Mo_ppm, "SoilTestDB_CRUD_UnitTest test2.Mo_ppm != 'mo_ppm_1'");
            CRAssert.AreEqual("na_colon_k_1", test2.Na_Colon_K, "SoilTestDB_CRUD_UnitTest test2.Na_Colon_K != 'na_colon_k_1'");
            CRAssert.AreEqual("s_ppm_1", test2.S_ppm, "SoilTestDB_CRUD_UnitTest test2.S_ppm != 's_ppm_1'");
            CRAssert.AreEqual("s_subsoil_lb_1", test2.S_SubSoil_lb, "SoilTestDB_CRUD_UnitTest test2.S_SubSoil_lb != 's_subsoil_lb_1'");
            CRAssert.AreEqual("s_value_1", test2.S_Value, "SoilTestDB_CRUD_UnitTest test2.S_Value != 's_value_1'");
            CRAssert.AreEqual("test_units_1", test2.Test_Units, "SoilTestDB_CRUD_UnitTest test2.Test_Units != 'test_units_1'");
            // Delete is the last step and runs on the fetched test2, not on test1. Its bool result
            // must be true for the test to pass, which also removes the row this run created.
            CRAssert.AreEqual(true, test2.Delete(), "SoilTestDB_CRUD_UnitTest test2.Delete() return false");
        }
    }
}
