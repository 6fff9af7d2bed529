/*
 * Round-trips one fully populated soil test record through the user database. The test builds a
 * SoilTestDB with a distinct value in every field and inserts it directly through the connection
 * wrapper. It then reads the record back by its ID through SoilTestDB_Manager.getSoilTest and
 * asserts, field by field, that each value survived. The insert and the read share the
 * UserDatabase taken from Models_UnitTest_Setup, so that setup must already have produced a usable
 * database. Because the write goes through the raw connection and the read goes through the
 * manager, the test checks that both agree on table and column mapping.
 */
using System;
using BelroVan;

namespace BelroVan
{
    /// <summary>
    /// The fixture and test attributes mark the class and method for the test runner. The class
    /// holds no state of its own, so its data comes only from the shared setup.
    /// </summary>
    [CRTestFixture]
    public class SoilTestDB_UnitTest
    {



        /// <summary>
        /// Covers create and read: one insert followed by one lookup, with every assertion made
        /// against the fetched copy rather than the in-memory object.
        /// </summary>
        [CRTest]
        public void SoilTestDB_CRUD_UnitTest()
        {
            // The shared database comes from the setup class; if it is null, getCon on the next
            // line throws before any assertion runs.
            UserDatabase userDatabase = Models_UnitTest_Setup.UserDatabase;
            // This connection is used only for the insert; the lookup below receives userDatabase
            // rather than this connection.
            DatabaseWrapper con = userDatabase.getCon();

            // Every ID is a new Guid on each run, so the lookup by soilTestID1 matches only the
            // row inserted in this run and not one left by an earlier run.
            var soilTestID1 = Guid.NewGuid();
            var soilTestFieldAreaID1 = Guid.NewGuid();
            var soilTestSampleNameID1 = Guid.NewGuid();
            var fieldID1 = Guid.NewGuid();
            var gpsLocationID1 = Guid.NewGuid();
            var importedByFarmContactID1 = Guid.NewGuid();
            var variableRatePrescriptionID1 = Guid.NewGuid();
            var soilTestImportID1 = Guid.NewGuid();

            // Starts from SoilTestDB's default constructor; every field the test checks is
            // assigned explicitly below, so the assertions do not rest on those defaults.
            SoilTestDB std1 = new SoilTestDB();

            // IDs are stored as strings, so the assertions compare against the same
            // Guid.ToString() form, the lowercase hyphenated "D" format.
            std1.soilTestID = soilTestID1.ToString();
            std1.soilTestFieldAreaID = soilTestFieldAreaID1.ToString();
            std1.soilTestSampleNameID = soilTestSampleNameID1.ToString();
            std1.fieldID = fieldID1.ToString();
            std1.gpsLocationID = gpsLocationID1.ToString();

            // Each text field gets its own value, mostly the field name plus "1", so a column read
            // into the wrong property shows up as a mismatch instead of passing by coincidence.
            std1.soilTestSampleNameRaw = "raw1";
            std1.reportNumber = "rn1";
            // The two dates lie on opposite sides of now, three days back and one day ahead, so if
            // reportDate and importDate were swapped on storage or read, the date assertions would
            // fail.
            std1.reportDate = DateTime.UtcNow.AddDays(-3);
            // percentOfField holds numeric-looking text in a string property and is compared as a
            // string, so "101" must come back as exactly "101".
            std1.percentOfField = "101";
            std1.importPath = "importPath1";
            std1.importType = "importType1";
            std1.importFileName = "importfilename1";
            std1.importDate = DateTime.UtcNow.AddDays(+1);
            std1.importDescription = "importdescription1";
            // useForNYear and oMPercent likewise carry numbers as text and are checked as text,
            // not parsed.
            std1.useForNYear = "2001";
            std1.oMPercent = "11";
            std1.p = "p1";
            std1.pH = "ph1";
            std1.nO3 = "no3_1";
            std1.k = "k1";
            std1.cu = "cu1";
            std1.b = "b1";
            std1.mn = "mn1";
            std1.zn = "zn1";
            std1.s = "s1";
            std1.cl = "cl1";
            std1.salinity = "salinity1";
            std1.texture = "texture1";
            // nO3_0_12ppm is the one non-text measurement here; it is set from the integer 1111
            // and checked against the same integer after the read.
            std1.nO3_0_12ppm = 1111;
            std1.brayP1_ppm = "brayP1_ppm1";
            std1.magnesium_ppm = "magnesium_ppm1";
            std1.calcium_ppm = "calcium_ppm1";
            std1.iron_ppm = "iron_ppm1";
            std1.aluminum_ppm = "aluminum_ppm1";
            std1.na_ppm = "na_ppm1";
            std1.p_SaturationPercent = "p_SaturationPercent1";
            std1.mg_Percent = "mg_Percent1";
            std1.ca_Percent = "ca_Percent1";
            std1.h_Percent = "h_Percent1";
            std1.na_Percent = "na_Percent1";
            std1.k_Percent = "k_Percent1";
            std1.sampleDepth = "sampleDepth1";
            std1.labNumber = "labNumber1";
            std1.pH_Buffer = "pH_Buffer1";
            std1.kperMg = "kperMg1";
            std1.cEC = "cEC1";
            std1.nO3SubSoil = "nO3SubSoil1";
            std1.salinitySubSoil = "salinitySubSoil1";
            std1.bicarb = "bicarb1";
            std1.p_Olsen = "p_Olsen1";
            std1.p_MK = "p_MK1";
            std1.s_SubSoil_ppm = "s_SubSoil_ppm1";
            // These two IDs come from their own Guids, like the ones above, and are compared in
            // string form after the read.
            std1.importedByFarmContactID = importedByFarmContactID1.ToString();
            std1.variableRatePrescriptionID = variableRatePrescriptionID1.ToString();
            std1.no3_0_6 = "no3_0_6_1";
            std1.no3_6_24 = "no3_6_24_1";
            std1.total_n = "total_n_1";
            std1.vast = "vast1";
            std1.slan = "slan1";
            std1.excesslime = "excesslime1";
            std1.ph_subsoil = "ph_subsoil1";
            std1.solvita = "solvita1";
            std1.h2o_nitrate = "h2o_nitrate1";
            std1.h2o_ammoniacal = "h2o_ammoniacal1";
            std1.cn_ratio = "cn_ratio1";
            std1.organic_n_weon = "organic_n_weon1";
            std1.inorganic_n = "inorganic_n1";
            std1.macweon = "macweon1";
            std1.weoc = "weoc1";
            std1.total_est_n_release = "total_est_n_release1";
            std1.total_p_h3a = "total_p_h3a1";
            std1.inorganic_p_h3a = "inorganic_p_h3a1";
            std1.organic_p_h3a = "organic_p_h3a1";
            std1.available_p2o5 = "available_p2o51";
            std1.k_h3a = "k_h3a1";
            std1.ca_h3a = "ca_h3a1";
            std1.ca_sat = "ca_sat1";
            std1.fe_h3a = "fe_h3a1";
            std1.al_h3a = "al_h3a1";
            std1.fe_and_al_factor = "fe_and_al_factor1";
            std1.cropStage = "cropStage1";
            std1.zoneID = "zoneID1";
            std1.layerID = "layerID1";
            std1.sampleID = "sampleID1";
            std1.testPackage = "testPackage1";
            // soilTestImportID is assigned the Guid itself rather than its string, unlike every
            // other ID field here, and is later compared as a Guid.
            std1.soilTestImportID = soilTestImportID1;
            // resultJson is the last field set; any SoilTestDB property not assigned above would
            // not be asserted below either.
            std1.resultJson = "resultJson1";

            // Writes std1 through the connection wrapper; the read below looks the row up by the
            // soilTestID string set on std1, so the two must match.
            con.Insert(std1);

            // check inserted data

            SoilTestDB test2 = SoilTestDB_Manager.getSoilTest(soilTestID1.ToString(), userDatabase);

            // Each call passes the original value, then the fetched value, then a message naming
            // the field that differs.
            CRAssert.AreEqual(soilTestID1.ToString(), test2.soilTestID, "SoilTestDB_CRUD_UnitTest test2.soilTestID != soilTestID1.ToString()");
            CRAssert.AreEqual(soilTestFieldAreaID1.ToString(), test2.soilTestFieldAreaID, "SoilTestDB_CRUD_UnitTest test2.soilTestFieldAreaID != soilTestFieldAreaID1.ToString()");
            CRAssert.AreEqual(soilTestSampleNameID1.ToString(), test2.soilTestSampleNameID, "SoilTestDB_CRUD_UnitTest test2.soilTestSampleNameID != soilTestSampleNameID1.ToString()");
            CRAssert.AreEqual(fieldID1.ToString(), test2.fieldID, "SoilTestDB_CRUD_UnitTest test2.fieldID != fieldID1.ToString()");
            CRAssert.AreEqual(gpsLocationID1.ToString(), test2.gpsLocationID, "SoilTestDB_CRUD_UnitTest test2.gpsLocationID != gpsLocationID1.ToString()");

            // The literal expectations here must stay in step with the assignments above; changing
            // one without the other makes the test fail.
            CRAssert.AreEqual("raw1", test2.soilTestSampleNameRaw, "SoilTestDB_CRUD_UnitTest test2.soilTestSampleNameRaw != 'raw1'");
            CRAssert.AreEqual("rn1", test2.reportNumber, "SoilTestDB_CRUD_UnitTest test2.reportNumber != 'rn1'");
            // The expected date is read from std1 instead of being recomputed, because calling
            // DateTime.UtcNow again would give a different instant. The stored date must therefore
            // come back equal to the exact value written.
            CRAssert.AreEqual(std1.reportDate, test2.reportDate, "SoilTestDB_CRUD_UnitTest test2.reportDate != rest1.ReportDate");
            CRAssert.AreEqual("101", test2.percentOfField, "SoilTestDB_CRUD_UnitTest test2.percentOfField != '101'");
            CRAssert.AreEqual("importPath1", test2.importPath, "SoilTestDB_CRUD_UnitTest test2.importPath != 'importPath1'");
            CRAssert.AreEqual("importType1", test2.importType, "SoilTestDB_CRUD_UnitTest test2.importType != 'importType1'");
            CRAssert.AreEqual("importfilename1", test2.importFileName, "SoilTestDB_CRUD_UnitTest test2.importFileName != 'importfilename1'");
            // Same approach as reportDate: the comparison uses the value held on std1.
            CRAssert.AreEqual(std1.importDate, test2.importDate, "SoilTestDB_CRUD_UnitTest test2.importDate != test1.importDate");
            CRAssert.AreEqual("importdescription1", test2.importDescription, "SoilTestDB_CRUD_UnitTest test2.importDescription != 'importdescription1'");
            CRAssert.AreEqual("2001", test2.useForNYear, "SoilTestDB_CRUD_UnitTest test2.useForNYear != '2001'");
            CRAssert.AreEqual("11", test2.oMPercent, "SoilTestDB_CRUD_UnitTest test2.oMPercent != '11'");
            CRAssert.AreEqual("p1", test2.p, "SoilTestDB_CRUD_UnitTest test2.p != 'p1'");
            CRAssert.AreEqual("ph1", test2.pH, "SoilTestDB_CRUD_UnitTest test2.pH != 'ph1'");
            CRAssert.AreEqual("no3_1", test2.nO3, "SoilTestDB_CRUD_UnitTest test2.nO3 != 'no3_1'");
            CRAssert.AreEqual("k1", test2.k, "SoilTestDB_CRUD_UnitTest test2.k != 'k1'");
            CRAssert.AreEqual("cu1", test2.cu, "SoilTestDB_CRUD_UnitTest test2.cu != 'cu1'");
            CRAssert.AreEqual("b1", test2.b, "SoilTestDB_CRUD_UnitTest test2.b != 'b1'");
            CRAssert.AreEqual("mn1", test2.mn, "SoilTestDB_CRUD_UnitTest test2.mn != 'mn1'");
            CRAssert.AreEqual("zn1", test2.zn, "SoilTestDB_CRUD_UnitTest test2.zn != 'zn1'");
            CRAssert.AreEqual("s1", test2.s, "SoilTestDB_CRUD_UnitTest test2.s != 's1'");
            CRAssert.AreEqual("cl1", test2.cl, "SoilTestDB_CRUD_UnitTest test2.cl != 'cl1'");
            CRAssert.AreEqual("salinity1", test2.salinity, "SoilTestDB_CRUD_UnitTest test2.salinity != 'salinity1'");
            CRAssert.AreEqual("texture1", test2.texture, "SoilTestDB_CRUD_UnitTest test2.texture != 'texture1'");
            // Compared as an integer, so the expected literal has no quotes, unlike the string
            // fields around it.
            CRAssert.AreEqual(1111, test2.nO3_0_12ppm, "SoilTestDB_CRUD_UnitTest test2.nO3_0_12ppm != 1111");
            CRAssert.AreEqual("brayP1_ppm1", test2.brayP1_ppm, "SoilTestDB_CRUD_UnitTest test2.brayP1_ppm != 'brayP1_ppm1'");
            CRAssert.AreEqual("magnesium_ppm1", test2.magnesium_ppm, "SoilTestDB_CRUD_UnitTest test2.magnesium_ppm != 'magnesium_ppm1'");
            CRAssert.AreEqual("calcium_ppm1", test2.calcium_ppm, "SoilTestDB_CRUD_UnitTest test2.calcium_ppm != 'calcium_ppm1'");
            CRAssert.AreEqual("iron_ppm1", test2.iron_ppm, "SoilTestDB_CRUD_UnitTest test2.iron_ppm != 'iron_ppm1'");
            CRAssert.AreEqual("aluminum_ppm1", test2.aluminum_ppm, "SoilTestDB_CRUD_UnitTest test2.aluminum_ppm != 'aluminum_ppm1'");
            CRAssert.AreEqual("na_ppm1", test2.na_ppm, "SoilTestDB_CRUD_UnitTest test2.na_ppm != 'na_ppm1'");
            CRAssert.AreEqual("p_SaturationPercent1", test2.p_SaturationPercent, "SoilTestDB_CRUD_UnitTest test2.p_SaturationPercent != 'p_SaturationPercent1'");
            CRAssert.AreEqual("mg_Percent1", test2.mg_Percent, "SoilTestDB_CRUD_UnitTest test2.mg_Percent != 'mg_Percent1'");
            CRAssert.AreEqual("ca_Percent1", test2.ca_Percent, "SoilTestDB_CRUD_UnitTest test2.ca_Percent != 'ca_Percent1'");
            CRAssert.AreEqual("h_Percent1", test2.h_Percent, "SoilTestDB_CRUD_UnitTest test2.h_Percent != 'h_Percent1'");
            CRAssert.AreEqual("na_Percent1", test2.na_Percent, "SoilTestDB_CRUD_UnitTest test2.na_Percent != 'na_Percent'");
            CRAssert.AreEqual("k_Percent1", test2.k_Percent, "SoilTestDB_CRUD_UnitTest test2.k_Percent != 'k_Percent1'");
            CRAssert.AreEqual("sampleDepth1", test2.sampleDepth, "SoilTestDB_CRUD_UnitTest test2.sampleDepth != 'sampleDepth1'");
            CRAssert.AreEqual("labNumber1", test2.labNumber, "SoilTestDB_CRUD_UnitTest test2.labNumber != 'labNumber1'");
            CRAssert.AreEqual("pH_Buffer1", test2.pH_Buffer, "SoilTestDB_CRUD_UnitTest test2.pH_Buffer != 'pH_Buffer1'");
            CRAssert.AreEqual("kperMg1", test2.kperMg, "SoilTestDB_CRUD_UnitTest test2.kperMg != 'kperMg1'");
            CRAssert.AreEqual("cEC1", test2.cEC, "SoilTestDB_CRUD_UnitTest test2.cEC != 'cEC1'");
            CRAssert.AreEqual("nO3SubSoil1", test2.nO3SubSoil, "SoilTestDB_CRUD_UnitTest test2.nO3SubSoil != 'nO3SubSoil1'");
            CRAssert.AreEqual("salinitySubSoil1", test2.salinitySubSoil, "SoilTestDB_CRUD_UnitTest test2.salinitySubSoil != 'salinitySubSoil1'");
            CRAssert.AreEqual("bicarb1", test2.bicarb, "SoilTestDB_CRUD_UnitTest test2.bicarb != 'bicarb1'");
            CRAssert.AreEqual("p_Olsen1", test2.p_Olsen, "SoilTestDB_CRUD_UnitTest test2.p_Olsen != 'p_Olsen1'");
            CRAssert.AreEqual("p_MK1", test2.p_MK, "SoilTestDB_CRUD_UnitTest test2.p_MK != 'p_MK1'");
            CRAssert.AreEqual("s_SubSoil_ppm1", test2.s_SubSoil_ppm, "SoilTestDB_CRUD_UnitTest test2.s_SubSoil_ppm != 's_SubSoil_ppm1'");
            // The expected values for these IDs are the Guid strings generated at the start, not
            // literal text.
            CRAssert.AreEqual(importedByFarmContactID1.ToString(), test2.importedByFarmContactID, "SoilTestDB_CRUD_UnitTest test2.importedByFarmContactID != 'importedByFarmContactID1'");
            CRAssert.AreEqual(variableRatePrescriptionID1.ToString(), test2.variableRatePrescriptionID, "SoilTestDB_CRUD_UnitTest test2.variableRatePrescriptionID != 'variableRatePrescriptionID1'");
            CRAssert.AreEqual("no3_0_6_1", test2.no3_0_6, "SoilTestDB_CRUD_UnitTest test2.no3_0_6 != 'no3_0_6_1'");
            CRAssert.AreEqual("no3_6_24_1", test2.no3_6_24, "SoilTestDB_CRUD_UnitTest test2.no3_6_24 != 'no3_6_24_1'");
            CRAssert.AreEqual("total_n_1", test2.total_n, "SoilTestDB_CRUD_UnitTest test2.total_n != 'total_n_1'");
            CRAssert.AreEqual("vast1", test2.vast, "SoilTestDB_CRUD_UnitTest test2.vast != 'vast1'");
            CRAssert.AreEqual("slan1", test2.slan, "SoilTestDB_CRUD_UnitTest test2.slan != 'slan1'");
            CRAssert.AreEqual("excesslime1", test2.excesslime, "SoilTestDB_CRUD_UnitTest test2.excesslime != 'excesslime1'");
            CRAssert.AreEqual("ph_subsoil1", test2.ph_subsoil, "SoilTestDB_CRUD_UnitTest test2.ph_subsoil != 'ph_subsoil1'");
            CRAssert.AreEqual("solvita1", test2.solvita, "SoilTestDB_CRUD_UnitTest test2.solvita != 'solvita1'");
            CRAssert.AreEqual("h2o_nitrate1", test2.h2o_nitrate, "SoilTestDB_CRUD_UnitTest test2.h2o_nitrate != 'h2o_nitrate1'");
            CRAssert.AreEqual("h2o_ammoniacal1", test2.h2o_ammoniacal, "SoilTestDB_CRUD_UnitTest test2.h2o_ammoniacal != 'h2o_ammoniacal1'");
            CRAssert.AreEqual("cn_ratio1", test2.cn_ratio, "SoilTestDB_CRUD_UnitTest test2.cn_ratio != 'cn_ratio1'");
            CRAssert.AreEqual("organic_n_weon1", test2.organic_n_weon, "SoilTestDB_CRUD_UnitTest test2.organic_n_weon != 'organic_n_weon1'");
            CRAssert.AreEqual("inorganic_n1", test2.inorganic_n, "SoilTestDB_CRUD_UnitTest test2.inorganic_n != 'inorganic_n1'");
            CRAssert.AreEqual("macweon1", test2.macweon, "SoilTestDB_CRUD_UnitTest test2.macweon != 'macweon1'");
            CRAssert.AreEqual("weoc1", test2.weoc, "SoilTestDB_CRUD_UnitTest test2.weoc != 'weoc1'");
            CRAssert.AreEqual("total_est_n_release1", test2.total_est_n_release, "SoilTestDB_CRUD_UnitTest test2.total_est_n_release != 'total_est_n_release1'");
            CRAssert.AreEqual("total_p_h3a1", test2.total_p_h3a, "SoilTestDB_CRUD_UnitTest test2.total_p_h3a != 'total_p_h3a1'");
            CRAssert.AreEqual("inorganic_p_h3a1", test2.inorganic_p_h3a, "SoilTestDB_CRUD_UnitTest test2.inorganic_p_h3a != 'inorganic_p_h3a1'");
            CRAssert.AreEqual("organic_p_h3a1", test2.organic_p_h3a, "SoilTestDB_CRUD_UnitTest test2.organic_p_h3a != 'organic_p_h3a1'");
            CRAssert.AreEqual("available_p2o51", test2.available_p2o5, "SoilTestDB_CRUD_UnitTest test2.available_p2o5 != 'available_p2o51'");
            CRAssert.AreEqual("k_h3a1", test2.k_h3a, "SoilTestDB_CRUD_UnitTest test2.k_h3a != 'k_h3a1'");
            CRAssert.AreEqual("ca_h3a1", test2.ca_h3a, "SoilTestDB_CRUD_UnitTest test2.ca_h3a != 'ca_h3a1'");
            CRAssert.AreEqual("ca_sat1", test2.ca_sat, "SoilTestDB_CRUD_UnitTest test2.ca_sat != 'ca_sat1'");
            CRAssert.AreEqual("fe_h3a1", test2.fe_h3a, "SoilTestDB_CRUD_UnitTest test2.fe_h3a != 'fe_h3a1'");
            CRAssert.AreEqual("al_h3a1", test2.al_h3a, "SoilTestDB_CRUD_UnitTest test2.al_h3a != 'al_h3a1'");
            CRAssert.AreEqual("fe_and_al_factor1", test2.fe_and_al_factor, "SoilTestDB_CRUD_UnitTest test2.fe_and_al_factor != 'fe_and_al_factor1'");
            CRAssert.AreEqual("cropStage1", test2.cropStage, "SoilTestDB_CRUD_UnitTest test2.cropStage != 'cropStage1'");
            CRAssert.AreEqual("zoneID1", test2.zoneID, "SoilTestDB_CRUD_UnitTest test2.zoneID != 'zoneID1'");
            CRAssert.AreEqual("layerID1", test2.layerID, "SoilTestDB_CRUD_UnitTest test2.layerID != 'layerID1'");
            CRAssert.AreEqual("sampleID1", test2.sampleID, "SoilTestDB_CRUD_UnitTest test2.sampleID != 'sampleID1'");
            CRAssert.AreEqual("testPackage1", test2.testPackage, "SoilTestDB_CRUD_UnitTest test2.testPackage != 'testPackage1'");
            // Guid-to-Guid comparison, matching the Guid assignment of soilTestImportID before the
            // insert.
            CRAssert.AreEqual(soilTestImportID1, test2.soilTestImportID, "SoilTestDB_CRUD_UnitTest test2.soilTestImportID != soilTestImportID1");
            // This is the final assertion; nothing is deleted afterwards, so the inserted row
            // stays in the shared database after the test.
            CRAssert.AreEqual("resultJson1", test2.resultJson, "SoilTestDB_CRUD_UnitTest test2.resultJson != 'resultJson1'");

        }

    }

}
