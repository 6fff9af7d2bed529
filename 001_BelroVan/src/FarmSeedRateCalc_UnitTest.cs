/*
 * Runs one full create, read, update and delete round trip for a seed-rate calculation record
 * through FarmSeedRateCalcDB_Manager against the shared test database. A record is built with a
 * distinct value in each field it sets, saved, read back by its ID and checked field by field.
 * Every one of those fields is then changed on the re-read copy, saved and read back again.
 * Finally the record is deleted and the lookup must return null. The stages depend on each other
 * and must run in this order, and each assertion carries a numbered message that names the stage
 * and field that failed.
 */
using System;
using BelroVan;

namespace BelroVan
{
    [CRTestFixture]
    public class FarmSeedRateCalc_UnitTest
    {
        #region public methods

        [CRTest]
        public void FarmSeedRateCalc_CRUD_UnitTest()
        {
            // Every manager call below goes to this same database taken from the shared test
            // setup.
            UserDatabase userDatabase = Models_UnitTest_Setup.UserDatabase;
            // Two IDs of each kind are made so that the update stage can switch to values that
            // surely differ from the first ones, and an update that did not persist shows up as a
            // failed assertion.
            Guid cropVarietyID_1 = Guid.NewGuid();
            Guid cropVarietyID_2 = Guid.NewGuid();
            Guid farmID_1 = Guid.NewGuid();
            Guid farmID_2 = Guid.NewGuid();

            // Each numeric field gets a different value (11, 21, 31, 41, 51) and each text field a
            // different string ending in 1, so two swapped columns produce a wrong value rather
            // than a lucky match.
            FarmSeedRateCalcDB farmSeedRateCalc = new FarmSeedRateCalcDB
            {
                altSeedingRate = 11,
                altSeedingRateUnit = "asru1",
                cropVarietyID = cropVarietyID_1.ToString(),
                cropVarietyName = "cvn1",
                cropYear = 1000,
                desiredPlantStand = 300.1,
                desiredPlantStandUnit = "dpsu1",
                farmID = farmID_1.ToString(),
                germinationPct = 21,
                mortalityPct = 31,
                seedingRate = 41,
                seedingRateUnit = "sru1",
                seedLot = "seedlot1",
                TKW = 51,
                TKW_Unit = "tkwunit1"
            };

            // The read uses the ID held on the object that was just saved, so this stage checks
            // that the same record comes back.
            FarmSeedRateCalcDB_Manager.Save(farmSeedRateCalc,userDatabase);
            FarmSeedRateCalcDB farmSeedRateCalcTwo = FarmSeedRateCalcDB_Manager.getSeedRateCalc(farmSeedRateCalc.farmSeedRateCalcID,userDatabase);

            // Expected numbers carry the d suffix so the expected value is a double, while
            // cropYear is compared as the integer 1000.
            CRAssert.AreEqual(11d, farmSeedRateCalcTwo.altSeedingRate, "FarmSeedRateCalc_CRUD_UnitTest 1");
            CRAssert.AreEqual("asru1", farmSeedRateCalcTwo.altSeedingRateUnit, "FarmSeedRateCalc_CRUD_UnitTest 2");
            CRAssert.AreEqual(cropVarietyID_1.ToString(), farmSeedRateCalcTwo.cropVarietyID, "FarmSeedRateCalc_CRUD_UnitTest 3");
            CRAssert.AreEqual("cvn1", farmSeedRateCalcTwo.cropVarietyName, "FarmSeedRateCalc_CRUD_UnitTest 4");
            CRAssert.AreEqual(1000, farmSeedRateCalcTwo.cropYear, "FarmSeedRateCalc_CRUD_UnitTest 5");
            // Exact equality on 300.1 requires the double to survive the save and load unchanged.
            CRAssert.AreEqual(300.1, farmSeedRateCalcTwo.desiredPlantStand, "FarmSeedRateCalc_CRUD_UnitTest 6");
            CRAssert.AreEqual("dpsu1", farmSeedRateCalcTwo.desiredPlantStandUnit, "FarmSeedRateCalc_CRUD_UnitTest 7");
            CRAssert.AreEqual(farmID_1.ToString(), farmSeedRateCalcTwo.farmID, "FarmSeedRateCalc_CRUD_UnitTest 8");
            CRAssert.AreEqual(21d, farmSeedRateCalcTwo.germinationPct, "FarmSeedRateCalc_CRUD_UnitTest 9");
            CRAssert.AreEqual(31d, farmSeedRateCalcTwo.mortalityPct, "FarmSeedRateCalc_CRUD_UnitTest 10");
            CRAssert.AreEqual(41d, farmSeedRateCalcTwo.seedingRate, "FarmSeedRateCalc_CRUD_UnitTest 11");
            CRAssert.AreEqual("sru1", farmSeedRateCalcTwo.seedingRateUnit, "FarmSeedRateCalc_CRUD_UnitTest 12");
            CRAssert.AreEqual("seedlot1", farmSeedRateCalcTwo.seedLot, "FarmSeedRateCalc_CRUD_UnitTest 13");
            CRAssert.AreEqual(51d, farmSeedRateCalcTwo.TKW, "FarmSeedRateCalc_CRUD_UnitTest 14");
            CRAssert.AreEqual("tkwunit1", farmSeedRateCalcTwo.TKW_Unit, "FarmSeedRateCalc_CRUD_UnitTest 15");

            // The changes go onto the copy loaded from the database, not the original object, so
            // the update path starts from a stored record; each new value is the old one plus one
            // or with suffix 2.
            farmSeedRateCalcTwo.altSeedingRate = 12;
            farmSeedRateCalcTwo.altSeedingRateUnit = "asru2";
            farmSeedRateCalcTwo.cropVarietyID = cropVarietyID_2.ToString();
            farmSeedRateCalcTwo.cropVarietyName = "cvn2";
            farmSeedRateCalcTwo.cropYear = 1002;
            farmSeedRateCalcTwo.desiredPlantStand = 300.2;
            farmSeedRateCalcTwo.desiredPlantStandUnit = "dpsu2";
            farmSeedRateCalcTwo.farmID = farmID_2.ToString();
            farmSeedRateCalcTwo.germinationPct = 22;
            farmSeedRateCalcTwo.mortalityPct = 32;
            farmSeedRateCalcTwo.seedingRate = 42;
            farmSeedRateCalcTwo.seedingRateUnit = "sru2";
            farmSeedRateCalcTwo.seedLot = "seedlot2";
            farmSeedRateCalcTwo.TKW = 52;
            farmSeedRateCalcTwo.TKW_Unit = "tkwunit2";
            FarmSeedRateCalcDB_Manager.Save(farmSeedRateCalcTwo,userDatabase);
            // The record is read again under the original ID, so the assertions below show that
            // the values stored under that ID were replaced.
            FarmSeedRateCalcDB farmSeedRateCalcThree = FarmSeedRateCalcDB_Manager.getSeedRateCalc(farmSeedRateCalc.farmSeedRateCalcID,userDatabase);

            // Message numbers restart at 31 to mark the update stage.
            CRAssert.AreEqual(12d, farmSeedRateCalcThree.altSeedingRate, "FarmSeedRateCalc_CRUD_UnitTest 31");
            CRAssert.AreEqual("asru2", farmSeedRateCalcThree.altSeedingRateUnit, "FarmSeedRateCalc_CRUD_UnitTest 32");
            CRAssert.AreEqual(cropVarietyID_2.ToString(), farmSeedRateCalcThree.cropVarietyID, "FarmSeedRateCalc_CRUD_UnitTest 33");
            CRAssert.AreEqual("cvn2", farmSeedRateCalcThree.cropVarietyName, "FarmSeedRateCalc_CRUD_UnitTest 34");
            CRAssert.AreEqual(1002, farmSeedRateCalcThree.cropYear, "FarmSeedRateCalc_CRUD_UnitTest 35");
            CRAssert.AreEqual(300.2, farmSeedRateCalcThree.desiredPlantStand, "FarmSeedRateCalc_CRUD_UnitTest 36");
            CRAssert.AreEqual("dpsu2", farmSeedRateCalcThree.desiredPlantStandUnit, "FarmSeedRateCalc_CRUD_UnitTest 37");
            CRAssert.AreEqual(farmID_2.ToString(), farmSeedRateCalcThree.farmID, "FarmSeedRateCalc_CRUD_UnitTest 38");
            CRAssert.AreEqual(22d, farmSeedRateCalcThree.germinationPct, "FarmSeedRateCalc_CRUD_UnitTest 39");
            CRAssert.AreEqual(32d, farmSeedRateCalcThree.mortalityPct, "FarmSeedRateCalc_CRUD_UnitTest 40");
            CRAssert.AreEqual(42d, farmSeedRateCalcThree.seedingRate, "FarmSeedRateCalc_CRUD_UnitTest 41");
            CRAssert.AreEqual("sru2", farmSeedRateCalcThree.seedingRateUnit, "FarmSeedRateCalc_CRUD_UnitTest 42");
            CRAssert.AreEqual("seedlot2", farmSeedRateCalcThree.seedLot, "FarmSeedRateCalc_CRUD_UnitTest 43");
            CRAssert.AreEqual(52d, farmSeedRateCalcThree.TKW, "FarmSeedRateCalc_CRUD_UnitTest 44");
            CRAssert.AreEqual("tkwunit2", farmSeedRateCalcThree.TKW_Unit, "FarmSeedRateCalc_CRUD_UnitTest 45");

            FarmSeedRateCalcDB_Manager.Delete(farmSeedRateCalcThree,userDatabase);
            // After the delete, the lookup by the same ID is expected to return null, not throw;
            // message 60 marks the delete stage.
            FarmSeedRateCalcDB farmSeedRateCalcFour = FarmSeedRateCalcDB_Manager.getSeedRateCalc(farmSeedRateCalc.farmSeedRateCalcID,userDatabase);
            CRAssert.AreEqual(true, farmSeedRateCalcFour == null, "FarmSeedRateCalc_CRUD_UnitTest 60");
        }
        #endregion

    }
}
