/*
 * Reads, saves and deletes FieldRegionDB rows. getFieldRegion uses the database in
 * Global.navigationState, while Save, Delete and GetFieldRegions take a UserDatabase argument,
 * which lets the unit test run them against its own test database. Save inserts or updates only
 * new or changed regions and queues JSON from FieldRegionDB_Sync. Delete queues a deletion-flagged
 * JSON built from the object passed in and then removes the stored row. The test class checks that
 * GetFieldRegions finds the regions saved for one field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace BelroVan
{
    public static class FieldRegionDB_Manager
    {
        public static FieldRegionDB getFieldRegion(string fieldRegionID)
        {
            List<FieldRegionDB> fieldRegionDBs = Global.navigationState.userDatabase.getCon().Query<FieldRegionDB>("select * from FieldRegionDB where fieldRegionID=?", fieldRegionID);
            // Exactly one match is required: no row and duplicate rows with the same id both give
            // null.
            if (fieldRegionDBs.Count == 1)
            {
                return fieldRegionDBs [0];
            }

            return null;
        }

        // Save this fieldRegionDB to the DB
        // If it's different, update the dateChanged and queue it for upload
        public static bool Save(this FieldRegionDB fieldRegionDB, UserDatabase userDatabase)
        {
            bool changed = false;
            // Uses the passed database rather than the global one, so a test database can be used.
            DatabaseWrapper wrapper = userDatabase.getCon ();

            FieldRegionDB oldFieldRegionDB = null;
            List<FieldRegionDB> oldFieldRegionDBs = wrapper.Query<FieldRegionDB>("select * from FieldRegionDB where fieldRegionID=?", fieldRegionDB.fieldRegionID);
            // If several rows share the id, only the first one returned is compared.
            if(oldFieldRegionDBs != null && oldFieldRegionDBs.Count>0)
            {
                oldFieldRegionDB = oldFieldRegionDBs [0];
            }

            if (oldFieldRegionDB!=null)
            {
                // The comparison ignores dateChanged; changing only description, for example,
                // makes it differ, so the row is updated, queued and true is returned.
                if (!fieldRegionDB.DataIsTheSameAs(oldFieldRegionDB))
                {
                    // Stamp before Update and before building the JSON, so the stored row and the
                    // upload agree.
                    fieldRegionDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    wrapper.Update (fieldRegionDB);
                    userDatabase.addUploadString(FieldRegionDB_Sync.toJsonObject(fieldRegionDB, false),
                        fieldRegionDB.fieldRegionID,
                        typeof(FieldRegionDB).ToString());
                    changed = true;
                }
            }
            else
            {
                // A new id is inserted and queued without any comparison.
                fieldRegionDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                wrapper.Insert(fieldRegionDB);
                userDatabase.addUploadString(FieldRegionDB_Sync.toJsonObject(fieldRegionDB, false),
                    fieldRegionDB.fieldRegionID,
                    typeof(FieldRegionDB).ToString());
                changed = true;
            }
            return changed;
        }

        public static FieldRegionDB Clone(this FieldRegionDB source)
        {
            // Copies exactly the seven fields DataIsTheSameAs compares, so a clone compares equal
            // to its source; dateChanged is not copied.
            return new FieldRegionDB
            {
                fieldRegionID=source.fieldRegionID,
                fieldID=source.fieldID,
                description=source.description,
                fieldRegionType=source.fieldRegionType,
                shape=source.shape,
                shapeFormat=source.shapeFormat,
                obsolete=source.obsolete
            };
        }

        public static void Delete(this FieldRegionDB fieldRegionDB, UserDatabase userDatabase)
        {
            DatabaseWrapper wrapper = userDatabase.getCon();

            // Stamps the in-memory object, not a stored row, so the queued deletion carries the
            // current time even when no row with this id exists.
            fieldRegionDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            // The JSON is built from the passed object with the deletion flag before the row is
            // removed.
            userDatabase.addUploadString(FieldRegionDB_Sync.toJsonObject(fieldRegionDB, true),
                fieldRegionDB.fieldRegionID,
                typeof(FieldRegionDB).ToString());

            // Delete this fieldRegionDB from the DB, if it exists.
            wrapper.Query<FieldRegionDB>("delete from FieldRegionDB where fieldRegionID=?", fieldRegionDB.fieldRegionID);
        }

        // Are the database contents of the other fieldRegionDB the same as this one?
        public static bool DataIsTheSameAs(this FieldRegionDB fieldRegionDB1, FieldRegionDB fieldRegionDB2)
        {
            // Stops at the first difference; dateChanged is not compared.
            if (fieldRegionDB1.fieldRegionID != fieldRegionDB2.fieldRegionID) return false;
            if (fieldRegionDB1.fieldID != fieldRegionDB2.fieldID) return false;
            if (fieldRegionDB1.description != fieldRegionDB2.description) return false;
            if (fieldRegionDB1.fieldRegionType != fieldRegionDB2.fieldRegionType) return false;
            if (fieldRegionDB1.shape != fieldRegionDB2.shape) return false;
            if (fieldRegionDB1.shapeFormat != fieldRegionDB2.shapeFormat) return false;
            if (fieldRegionDB1.obsolete != fieldRegionDB2.obsolete) return false;
            return true;
        }
        public static List<FieldRegionDB> GetFieldRegions(this FieldDB fieldDB, UserDatabase userDatabase)
        {
            List<FieldRegionDB> result = new List<FieldRegionDB>();

            DatabaseWrapper wrapper = userDatabase.getCon();

            // A null field yields the empty list instead of running a query.
            if (fieldDB != null)
            {
                string sql = "SELECT * FROM FieldRegionDB WHERE fieldid=?";
                // Replaces the empty default with the list the query returns, which can itself be
                // empty.
                result = wrapper.Query<FieldRegionDB>(sql, fieldDB.fieldID);
            }

            return result;
        }
    }

    /// <summary>
    /// Runs against the UserDatabase from Models_UnitTest_Setup through the overloads that take an
    /// explicit database.
    /// </summary>
    [CRTestFixture]
    public class FieldRegionDB_Manager_UnitTest
    {
        [CRTest]
        public void FieldRegionDB_Manager_GetFieldRegions_UnitTest()
        {
            UserDatabase userDatabase = Models_UnitTest_Setup.UserDatabase;

            FieldDB field = new FieldDB ();
            field.fieldID = Guid.NewGuid().ToString();
            field.fieldName = Guid.NewGuid().ToString();
            // A new random field id means no regions exist for it yet, so the first count must be
            // 0.
            field.Save (userDatabase);

            List<FieldRegionDB> fieldregions1 = FieldRegionDB_Manager.GetFieldRegions (field, userDatabase);
            CRAssert.AreEqual (0, fieldregions1.Count, "fieldregions1.Count == 0");

            // Both regions are saved without setting fieldRegionID, and the test expects two rows
            // for the field afterwards.
            FieldRegionDB_Manager.Save(new FieldRegionDB
                    {
                    fieldID=field.fieldID,
                    description="desc1"
                    }, userDatabase);
            FieldRegionDB_Manager.Save(new FieldRegionDB
                {
                    fieldID=field.fieldID,
                    description="desc2"
                }, userDatabase);

            List<FieldRegionDB> fieldregions2 = FieldRegionDB_Manager.GetFieldRegions (field, userDatabase);
            CRAssert.AreEqual (2, fieldregions2.Count, "fieldregions2.Count == 2");
            // Any is used so the check holds whatever order the query returns the rows in.
            CRAssert.True (fieldregions2.Any (t => t.description == "desc1"), "fieldregions2 contains desc1");
            CRAssert.True (fieldregions2.Any (t => t.description == "desc2"), "fieldregions2 contains desc2");
        }
    }
}
