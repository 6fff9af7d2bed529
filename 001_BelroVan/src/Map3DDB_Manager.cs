/*
 * Reads, writes and deletes Map3DDB rows in the user database and keeps the server sync queue in
 * step with every write. Each public operation has two overloads: one takes the UserDatabase to
 * use, and the other reads it from Global.navigationState and forwards to the first. Save and
 * Delete stamp dateChanged with the current UTC tick count and queue a JSON copy through
 * addUploadString. Save calls DataIsTheSameAs to skip rows that have not changed, so an unchanged
 * record neither writes to the table nor queues an upload. Clone and DataIsTheSameAs cover the
 * same 24 data fields, and Map3DObject_Manager relies on both to detect edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin;
using SQLite;

namespace BelroVan
{
    public static class Map3DDB_Manager
    {

        /// <summary>
        /// Convenience overload that looks up the record in the database held by the global
        /// navigation state.
        /// </summary>
        public static Map3DDB getMap3D(string map3DID)
        {
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            return Map3DDB_Manager.getMap3D(map3DID, userDatabase);
        }

        /// <summary>
        /// Returns the row only when exactly one row matches map3DID. Both no match and duplicate
        /// IDs give null, so callers must handle null.
        /// </summary>
        public static Map3DDB getMap3D(string map3DID, UserDatabase userDatabase)
        {
            List<Map3DDB> thedata = userDatabase.getCon().Query<Map3DDB>("select * from Map3DDB where map3DID=?", map3DID);
            if (thedata.Count == 1)
            {
                return thedata[0];
            }
            return null;
        }

        /// <summary>
        /// Saves through the database held by the global navigation state and returns whether
        /// anything was written.
        /// </summary>
        public static bool Save(this Map3DDB map3DDB)
        {
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            return map3DDB.Save(userDatabase);
        }

        /// <summary>
        /// Inserts when no row has this map3DID and updates when one exists. If several rows share
        /// the ID, the first is used for the comparison. The result is true only when a row was
        /// written and an upload was queued. It is false when the stored row already matches on
        /// every compared field.
        /// </summary>
        public static bool Save(this Map3DDB map3DDB, UserDatabase userDatabase)
        {
            bool result = false;
            DatabaseWrapper databaseWrapper = userDatabase.getCon();
            Map3DDB tempMap3D = null;
            List<Map3DDB> map3DList = databaseWrapper.Query<Map3DDB>("select * from Map3DDB where map3DID=?", map3DDB.map3DID);
            if (map3DList != null && map3DList.Count > 0)
            {
                tempMap3D = map3DList[0];
            }
            if (tempMap3D != null)
            {
                // dateChanged is not among the fields DataIsTheSameAs compares, so a new timestamp
                // alone never counts as a change.
                if (!map3DDB.DataIsTheSameAs(tempMap3D))
                {
                    // Ticks are written with the invariant culture, so the stored text is plain
                    // digits on every device locale.
                    map3DDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    databaseWrapper.Update(map3DDB);
                    // The upload is queued after the update so that the JSON carries the new
                    // dateChanged. The second argument is false here, while Delete passes true.
                    userDatabase.addUploadString(Map3DDB_Sync.toJsonObject(map3DDB, false), map3DDB.map3DID, typeof(Map3DDB).ToString());
                    result = true;
                }
            }
            else
            {
                map3DDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                databaseWrapper.Insert(map3DDB);
                userDatabase.addUploadString(Map3DDB_Sync.toJsonObject(map3DDB, false), map3DDB.map3DID, typeof(Map3DDB).ToString());
                result = true;
            }
            return result;
        }

        public static void Delete(this Map3DDB map3DDB)
        {
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            map3DDB.Delete(userDatabase);
        }

        /// <summary>
        /// The deletion is queued for upload, with toJsonObject's second argument set to true,
        /// before the row is removed. The JSON is therefore built from the caller's object and its
        /// fresh dateChanged, not from the table.
        /// </summary>
        public static void Delete(this Map3DDB map3DDB, UserDatabase userDatabase)
        {
            DatabaseWrapper databaseWrapper = userDatabase.getCon();
            map3DDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
            userDatabase.addUploadString(Map3DDB_Sync.toJsonObject(map3DDB, true), map3DDB.map3DID, typeof(Map3DDB).ToString());
            // The DELETE statement runs through Query, and the returned list is discarded.
            databaseWrapper.Query<Map3DDB>("delete from Map3DDB where map3DID=?", map3DDB.map3DID);
        }

        /// <summary>
        /// Compares all 24 data fields one by one and returns false at the first difference.
        /// Neither dateChanged nor previousDateChanged is compared. The argument order does not
        /// matter.
        /// </summary>
        public static bool DataIsTheSameAs(this Map3DDB map3DDB1, Map3DDB map3DDB2)
        {
            if (map3DDB1.map3DID != map3DDB2.map3DID)
            {
                return false;
            }
            if (map3DDB1.fieldID != map3DDB2.fieldID)
            {
                return false;
            }
            if (map3DDB1.farmContactID != map3DDB2.farmContactID)
            {
                return false;
            }
            if (map3DDB1.cropPlantingID != map3DDB2.cropPlantingID)
            {
                return false;
            }
            if (map3DDB1.fileReferenceID1 != map3DDB2.fileReferenceID1)
            {
                return false;
            }
            if (map3DDB1.fileReferenceID2 != map3DDB2.fileReferenceID2)
            {
                return false;
            }
            if (map3DDB1.fileReferenceID3 != map3DDB2.fileReferenceID3)
            {
                return false;
            }
            if (map3DDB1.notes != map3DDB2.notes)
            {
                return false;
            }
            if (map3DDB1.mapCaption1 != map3DDB2.mapCaption1)
            {
                return false;
            }
            if (map3DDB1.mapCaption2 != map3DDB2.mapCaption2)
            {
                return false;
            }
            if (map3DDB1.mapCaption3 != map3DDB2.mapCaption3)
            {
                return false;
            }
            if (map3DDB1.mapType1 != map3DDB2.mapType1)
            {
                return false;
            }
            if (map3DDB1.mapType2 != map3DDB2.mapType2)
            {
                return false;
            }
            if (map3DDB1.mapType3 != map3DDB2.mapType3)
            {
                return false;
            }
            if (map3DDB1.dateCreatedTicks != map3DDB2.dateCreatedTicks)
            {
                return false;
            }
            if (map3DDB1.complete != map3DDB2.complete)
            {
                return false;
            }
            if (map3DDB1.direction != map3DDB2.direction)
            {
                return false;
            }
            if (map3DDB1.legendFileReferenceID1 != map3DDB2.legendFileReferenceID1)
            {
                return false;
            }
            if (map3DDB1.legendFileReferenceID2 != map3DDB2.legendFileReferenceID2)
            {
                return false;
            }
            if (map3DDB1.legendFileReferenceID3 != map3DDB2.legendFileReferenceID3)
            {
                return false;
            }
            if (map3DDB1.legendFileReferenceID4 != map3DDB2.legendFileReferenceID4)
            {
                return false;
            }
            if (map3DDB1.fileReferenceID4 != map3DDB2.fileReferenceID4)
            {
                return false;
            }
            if (map3DDB1.mapCaption4 != map3DDB2.mapCaption4)
            {
                return false;
            }
            if (map3DDB1.mapType4 != map3DDB2.mapType4)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Resolves the linked field through FieldDB_Manager using this record's fieldID.
        /// </summary>
        public static FieldDB getField(this Map3DDB map3DDB)
        {
            return FieldDB_Manager.getField(map3DDB.fieldID);
        }

        public static CropPlantingDB getCropPlanting(this Map3DDB map3DDB)
        {
            return CropPlantingDB_Manager.getCropPlanting(map3DDB.cropPlantingID);
        }

        /// <summary>
        /// Builds the creator's name by joining ContactDB to FarmContactDB on contactID and
        /// FarmContactDB to Map3DDB on farmContactID, filtered by this record's IDs. It returns
        /// "first last" from the first matching contact. It returns an empty string when map3DDB is
        /// null or no contact matches.
        /// </summary>
        public static String getMap3DCreator(this Map3DDB map3DDB)
        {
            string creatorName = "";
            List<ContactDB> contacts = new List<ContactDB>();
            DatabaseWrapper databaseWrapper = Global.navigationState.userDatabase.getCon();
            if (map3DDB != null)
            {
                string query = "SELECT * FROM ContactDB c JOIN FarmContactDB f ON f.contactID = c.contactID JOIN Map3DDB ps ON ps.farmContactID = f.farmContactID WHERE ps.farmContactID = ? AND ps.map3DID = ?";
                contacts = databaseWrapper.Query<ContactDB>(query, map3DDB.farmContactID, map3DDB.map3DID);
                if ((contacts != null) && (contacts.Count > 0))
                {
                    creatorName = contacts[0].firstName + " " + contacts[0].lastName;
                }
            }
            return creatorName;
        }

        /// <summary>
        /// Copies the same fields that DataIsTheSameAs compares, so a clone always compares equal
        /// to its source. dateChanged is not copied.
        /// </summary>
        public static Map3DDB Clone(this Map3DDB source)
        {
            Map3DDB dest = new Map3DDB
            {
                map3DID = source.map3DID,
                fieldID = source.fieldID,
                farmContactID = source.farmContactID,
                cropPlantingID = source.cropPlantingID,
                fileReferenceID1 = source.fileReferenceID1,
                fileReferenceID2 = source.fileReferenceID2,
                fileReferenceID3 = source.fileReferenceID3,
                notes = source.notes,
                mapCaption1 = source.mapCaption1,
                mapCaption2 = source.mapCaption2,
                mapCaption3 = source.mapCaption3,
                mapType1 = source.mapType1,
                mapType2 = source.mapType2,
                mapType3 = source.mapType3,
                dateCreatedTicks = source.dateCreatedTicks,
                complete = source.complete,
                direction = source.direction,
                legendFileReferenceID1 = source.legendFileReferenceID1,
                legendFileReferenceID2 = source.legendFileReferenceID2,
                legendFileReferenceID3 = source.legendFileReferenceID3,
                legendFileReferenceID4 = source.legendFileReferenceID4,
                fileReferenceID4 = source.fileReferenceID4,
                mapCaption4 = source.mapCaption4,
                mapType4 = source.mapType4,
            };
            return dest;
        }
    }
}
