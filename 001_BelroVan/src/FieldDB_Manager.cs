/*
 * Reads and writes FieldDB rows in the local user database and gathers each field's related
 * records. Save and Delete stamp dateChanged with the current UTC tick count whenever they write,
 * and queue a JSON copy through addUploadString. DeleteAllFields queues nothing. Overloads without
 * a UserDatabase argument, and the related-record queries, use the database held in
 * Global.navigationState. SamplingJobs and Prescriptions use the one passed in. The soil and
 * tissue test queries fetch rows, then re-sort them with comparers built from the field-area
 * tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.IO.Compression;
using System.Resources;
using Plugin.Media.Abstractions;
using System.Globalization;
using RenraTec.Models;
using RenraTec.Helper;

namespace BelroVan
{
    public static class FieldDB_Manager
    {
        public static FieldDB getField(string fieldID)
        {
            UserDatabase userDatabase = Global.navigationState.userDatabase;

            return getField(fieldID, userDatabase);
        }

        public static FieldDB getField(string fieldID, UserDatabase userDatabase)
        {
            // Returns null unless exactly one row matches, so a missing ID and a duplicated ID
            // look the same to callers.
            List<FieldDB> list = userDatabase.getCon().Query<FieldDB>("select * from FieldDB where fieldID=?", fieldID);
            if (list.Count == 1)
            {
                return list[0];
            }
            return null;
        }

        public static bool Save(this FieldDB fieldDB)
        {
            UserDatabase userDatabase = Global.navigationState.userDatabase;

            return Save(fieldDB, userDatabase);
        }

        /// <summary>
        /// Inserts a new row or updates the stored one, and returns true only when a write
        /// happened. The update is skipped when DataIsTheSameAs finds the stored row equal, so
        /// saving an unchanged field neither moves dateChanged nor queues another upload.
        /// </summary>
        public static bool Save(this FieldDB fieldDB, UserDatabase userDatabase)
        {
            bool ret = false;

            DatabaseWrapper con = userDatabase.getCon();
            FieldDB existing = null;
            List<FieldDB> list;
            if ((list = con.Query<FieldDB>("select * from FieldDB where fieldID=?", fieldDB.fieldID)) != null && list.Count > 0)
                existing = list[0];
            if (existing != null)
            {
                if (!DataIsTheSameAs(fieldDB, existing))
                {
                    // dateChanged is not among the columns DataIsTheSameAs compares. It is set
                    // only once a real difference is found, as a UTC tick count formatted with the
                    // invariant culture.
                    fieldDB.dateChanged = DateTime.UtcNow.Ticks.ToString( CultureInfo.InvariantCulture);
                    con.Update(fieldDB);
                    // The upload entry is queued after the local write and keyed by fieldID and
                    // the type name. The flag is false here and true in Delete.
                    userDatabase.addUploadString(FieldDB_Sync.toJsonObject(fieldDB, false), fieldDB.fieldID, typeof(FieldDB).ToString());
                    ret = true;
                }
            }
            else
            {
                // With no stored row the field is new, so it is always written and queued.
                fieldDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                con.Insert(fieldDB);
                userDatabase.addUploadString(FieldDB_Sync.toJsonObject(fieldDB, false), fieldDB.fieldID, typeof(FieldDB).ToString());
                ret = true;
            }

            return ret;
        }

        public static void Delete(this FieldDB fieldDB)
        {
            UserDatabase userDatabase = Global.navigationState.userDatabase;

            Delete(fieldDB, userDatabase);
        }

        /// <summary>
        /// Does nothing when no row has this fieldID. Otherwise the deletion is queued before the
        /// row is removed, and its JSON is built from the passed object rather than from the stored
        /// row.
        /// </summary>
        public static void Delete(this FieldDB fieldDB, UserDatabase userDatabase)
        {
            DatabaseWrapper con = userDatabase.getCon();
            List<FieldDB> list = con.Query<FieldDB>("SELECT * from FieldDB where fieldID=?", fieldDB.fieldID);
            if (list != null && list.Count > 0)
            {
                // Stamped before serialising so the queued deletion carries the time it was made.
                fieldDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                userDatabase.addUploadString(FieldDB_Sync.toJsonObject(fieldDB, true), fieldDB.fieldID, typeof(FieldDB).ToString());
                con.Query<FieldDB>("delete from FieldDB where fieldID=?", fieldDB.fieldID);
            }
        }

        /// <summary>
        /// Compares only the listed columns. Because dateChanged is left out, Save can tell a real
        /// edit from a re-save.
        /// </summary>
        public static bool DataIsTheSameAs(this FieldDB field1, FieldDB field2)
        {
            if (field1.fieldID != field2.fieldID)
                return false;
            if (field1.fieldName != field2.fieldName)
                return false;
            if (field1.landLocation != field2.landLocation)
                return false;
            if (field1.acresNominal != field2.acresNominal)
                return false;
            if (field1.acresGPS != field2.acresGPS)
                return false;
            if (field1.fileSyncDirectoryName != field2.fileSyncDirectoryName)
                return false;
            if (field1.vrWarnings != field2.vrWarnings)
                return false;
            if (field1.testField != field2.testField)
                return false;
            if (field1.landForms != field2.landForms)
                return false;
            if (field1.soilSurveyPolygonID != field2.soilSurveyPolygonID)
                return false;

            return true;
        }

        /// <summary>
        /// Returns the field's active plantings for one crop year, and only while the field's
        /// FarmFieldSettingDB row is also active. The inner join drops fields with no setting row,
        /// and a null fieldDB gives an empty list.
        /// </summary>
        public static List<CropPlantingDB> CropPlantingsForCropYear(this FieldDB fieldDB, Int32 CropYear)
        {
            List<CropPlantingDB> cropPlantings = new List<CropPlantingDB>();

            DatabaseWrapper con = Global.navigationState.userDatabase.getCon();

            if (fieldDB != null)
            {
                string sql = "SELECT * " +
                             "FROM CropPlantingDB " +
                             "INNER JOIN FarmFieldSettingDB on FarmFieldSettingDB.fieldID = CropPlantingDB.fieldID " +
                             "WHERE CropPlantingDB.fieldID=? and CropPlantingDB.cropYear=? and CropPlantingDB.active=1 and FarmFieldSettingDB.active=1";
              cropPlantings = con.Query<CropPlantingDB>(sql, fieldDB.fieldID, CropYear);
            }
            return cropPlantings;
        }

        /// <summary>
        /// Same filter as CropPlantingsForCropYear, across every crop year.
        /// </summary>
        public static List<CropPlantingDB> CropPlantings(this FieldDB fieldDB)
        {
            List<CropPlantingDB> cropPlantings = new List<CropPlantingDB>();

            DatabaseWrapper con = Global.navigationState.userDatabase.getCon();

            if (fieldDB != null)
            {
                string sql = "SELECT * " +
                             "FROM CropPlantingDB " +
                             "INNER JOIN FarmFieldSettingDB on FarmFieldSettingDB.fieldID = CropPlantingDB.fieldID " +
                             "WHERE CropPlantingDB.fieldID=? and CropPlantingDB.active=1 and FarmFieldSettingDB.active=1";
                cropPlantings = con.Query<CropPlantingDB>(sql, fieldDB.fieldID);
            }
            return cropPlantings;
        }

        /// <summary>
        /// Filters only on the setting row's active flag, not on any flag of FieldMapDB.
        /// </summary>
        public static List<FieldMapDB> FieldMaps(this FieldDB fieldDB)
        {
            List<FieldMapDB> fieldMaps = new List<FieldMapDB>();

            DatabaseWrapper con = Global.navigationState.userDatabase.getCon();

            if (fieldDB != null)
            {
                string sql = "SELECT * " +
                             "FROM FieldMapDB " +
                             "INNER JOIN FarmFieldSettingDB on FarmFieldSettingDB.fieldID = FieldMapDB.fieldID " +
                             "WHERE FieldMapDB.fieldID=? and FarmFieldSettingDB.active=1";
                fieldMaps = con.Query<FieldMapDB>(sql, fieldDB.fieldID);
            }
            return fieldMaps;
        }

        /// <summary>
        /// Comparison for sorting fields. Nulls go after every non-null field, so
        /// CompareFields(null, f) is 1, and two nulls are equal. Names are compared with
        /// StringLogicalComparer.
        /// </summary>
        public static int CompareFields(FieldDB field1, FieldDB field2)
        {
            int ret = 0;
            if (field1 == null && field2 == null)
            {
                ret = 0;
            }
            else if (field1 == null)
            {
                ret = 1;
            }
            else if (field2 == null)
            {
                ret = -1;
            }
            else
            {
                ret = StringLogicalComparer.Compare(field1.fieldName, field2.fieldName);
            }
            return ret;
        }

        /// <summary>
        /// Returns the field's soil tests wrapped as SoilTest objects, keeping only those whose
        /// sample depth SoilTestHelper counts as top soil.
        /// </summary>
        public static List<ISoilTest> SoilTests(this FieldDB fieldDB, ICRDataContext dataContext)
        {
            List<SoilTestDB> soilTestDBs = new List<SoilTestDB>();

            DatabaseWrapper con = Global.navigationState.userDatabase.getCon();

            if (fieldDB != null)
            {
                string sql = "SELECT * " +
                             "FROM SoilTestDB " +
                             "WHERE SoilTestDB.fieldID=? order by importDate desc";
                soilTestDBs = con.Query<SoilTestDB>(sql, fieldDB.fieldID);
            }

            // The comparer's order replaces the SQL order by importDate. List.Sort is not stable,
            // so rows the comparer ties on may end in any order.
            SoilTestComparer comparer = new SoilTestComparer(SoilTestFieldAreaDB_Manager.SoilTestFieldAreas());

            soilTestDBs.Sort((tt1, tt2) => comparer.Compare(tt1, tt2));

            List<ISoilTest> soilTests = new List<ISoilTest>();
            if (soilTestDBs != null)
            {
                foreach (SoilTestDB soilTestDB in soilTestDBs)
                {
                    // dataContext is cast with as, so an ICRDataContext that is not a
                    // CRDataContext reaches SoilTest as null.
                    SoilTest soilTest = new SoilTest(dataContext as CRDataContext, soilTestDB);
                    if (SoilTestHelper.IsTopSoilSampleDepth(soilTest.SampleDepth))
                    {
                        soilTests.Add(soilTest);
                    }
                }
            }
            return soilTests;
        }

        /// <summary>
        /// Like SoilTests, but keeps every sample depth.
        /// </summary>
        public static List<ISoilTest> AllSoilTests(this FieldDB fieldDB, ICRDataContext dataContext)
        {
            List<SoilTestDB> soilTestDBs = new List<SoilTestDB>();

            DatabaseWrapper con = Global.navigationState.userDatabase.getCon();

            if (fieldDB != null)
            {
                string sql = "SELECT * " +
                             "FROM SoilTestDB " +
                             "WHERE SoilTestDB.fieldID=? order by importDate desc";
                soilTestDBs = con.Query<SoilTestDB>(sql, fieldDB.fieldID);
            }

            SoilTestComparer comparer = new SoilTestComparer(SoilTestFieldAreaDB_Manager.SoilTestFieldAreas());

            soilTestDBs.Sort((tt1, tt2) => comparer.Compare(tt1, tt2));

            List<ISoilTest> soilTests = new List<ISoilTest>();
            if (soilTestDBs != null)
            {
                foreach (SoilTestDB soilTestDB in soilTestDBs)
                {
                    SoilTest soilTest = new SoilTest(dataContext as CRDataContext, soilTestDB);
                    soilTests.Add(soilTest);
                }
            }
            return soilTests;
        }

        /// <summary>
        /// Keeps one soil test per calendar day of ImportDate, the first met in SoilTests' order,
        /// and leaves out tests whose ImportType is VRMR. Because it builds on SoilTests, only
        /// top-soil tests are candidates.
        /// </summary>
        public static List<ISoilTest> FirstSoilTestsPerDay(this FieldDB fieldDB, ICRDataContext dataContext)
        {
            List<ISoilTest> soilTests = new List<ISoilTest>();
            foreach (ISoilTest soilTest in fieldDB.SoilTests(dataContext as CRDataContext))
            {
                // Both dates are formatted with the invariant short date pattern, so times are
                // ignored: tests imported at 09:00 and 16:00 on one day share a slot, and only the
                // one earlier in the list is kept.
                if (soilTest.ImportType != "VRMR" && !soilTests.Any((t) => t.ImportDate.ToString("d", CultureInfo.InvariantCulture) == soilTest.ImportDate.ToString("d", CultureInfo.InvariantCulture)))
                {
                    soilTests.Add(soilTest);
                }
            }
            return soilTests;
        }

        /// <summary>
        /// Returns raw TissueTestDB rows, not wrapped objects, ordered by TissueTestComparer. The
        /// same unstable-sort note as in SoilTests applies.
        /// </summary>
        public static List<TissueTestDB> TissueTests(this FieldDB fieldDB)
        {
            List<TissueTestDB> tissueTestDBs = new List<TissueTestDB>();

            DatabaseWrapper con = Global.navigationState.userDatabase.getCon();

            if (fieldDB != null)
            {
                string sql = "SELECT * " +
                             "FROM TissueTestDB " +
                             "WHERE TissueTestDB.fieldID=? order by importDate desc";
                tissueTestDBs = con.Query<TissueTestDB>(sql, fieldDB.fieldID);
            }

            TissueTestComparer comparer = new TissueTestComparer(TissueTestFieldAreaDB_Manager.TissueTestFieldAreas());

            tissueTestDBs.Sort((tt1, tt2) => comparer.Compare(tt1, tt2));

            return tissueTestDBs;
        }

        /// <summary>
        /// Removes every field row directly. Unlike Delete, it stamps nothing and queues no
        /// uploads.
        /// </summary>
        public static void DeleteAllFields(UserDatabase userDatabase)
        {
            userDatabase.getCon().Query<FieldDB>("delete from FieldDB");
        }

        /// <summary>
        /// Returns this field's work orders flagged as soil-test orders, in whatever order the
        /// database returns them.
        /// </summary>
        public static List<FieldWorkOrderDB> SamplingJobs(this FieldDB fieldDB, UserDatabase userDatabase)
        {
            return userDatabase.getCon().Query<FieldWorkOrderDB>("select * from FieldWorkOrderDB where fieldID=? and isSoilTestWorkOrder=1", fieldDB.fieldID);
        }

        /// <summary>
        /// Narrows the soil-test work orders to one season and to either the given company or the
        /// fixed company id written in the query, newest workOrderDate first.
        /// </summary>
        public static List<FieldWorkOrderDB> SamplingJobs(this FieldDB fieldDB, UserDatabase userDatabase,string season,string companyID)
        {
            return userDatabase.getCon().Query<FieldWorkOrderDB>("select * from FieldWorkOrderDB where fieldID=? and isSoilTestWorkOrder=1 and season=? and (companyid=? or companyid='00000000-0000-0000-0000-000000000000') ORDER BY workOrderDate DESC;", fieldDB.fieldID, season, companyID);
        }


        /// <summary>
        /// Returns prescriptions whose linked crop planting is in the given crop year, newest
        /// prescriptionDate first. The inner join drops prescriptions with no matching planting,
        /// and a null field gives an empty list.
        /// </summary>
        public static List<VariableRatePrescriptionDB> Prescriptions(this FieldDB fieldDB, UserDatabase userDatabase, Int32 CropYear)
        {
            List<VariableRatePrescriptionDB> vrps = new List<VariableRatePrescriptionDB>();

            DatabaseWrapper con = userDatabase.getCon();

            if (fieldDB != null)
            {
                string sql = "SELECT vrp.* " +
                             "FROM VariableRatePrescriptionDB as vrp " +
                             "INNER JOIN CropPlantingDB as cp on vrp.cropPlantingID == cp.cropPlantingID " +
                             "WHERE vrp.fieldID=? and cp.cropYear=? " +
                             "ORDER BY vrp.prescriptionDate DESC";
                vrps = con.Query<VariableRatePrescriptionDB>(sql, fieldDB.fieldID, CropYear).ToList();
            }
            return vrps;
        }

        public static string CropGroupForCropPlantings(this IField field, List<ICropPlanting> cropPlantings)
        {
            string ret = "";
            foreach (var cp in cropPlantings)
            {
            }
            return ret;
        }
    }
}
