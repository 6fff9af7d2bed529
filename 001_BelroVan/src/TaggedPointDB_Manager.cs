/*
 * Keeps tagged point rows in the user's database in step with an upload queue. Each save or delete
 * stamps dateChanged with the current UTC tick count and queues a JSON copy, built by
 * TaggedPointDB_Sync, under the point's ID and type name. Save chooses between insert, update or
 * no write by reading the stored row and comparing it field by field with DataIsTheSameAs. An
 * unchanged point therefore causes neither a write nor an upload.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Json;
using SQLite;

namespace BelroVan
{
    public static class TaggedPointDB_Manager
    {

        /// <summary>
        /// Null unless exactly one row has this ID.
        /// </summary>
        public static TaggedPointDB getTaggedPointDB(string taggedPointID)
        {
            List<TaggedPointDB> taggedPointDBList = Global.navigationState.userDatabase.getCon().Query<TaggedPointDB>("select * from TaggedPointDB where taggedPointID=?", taggedPointID);

            if (taggedPointDBList.Count == 1)
                return taggedPointDBList[0];

            return null;
        }

        public static bool Save(this TaggedPointDB taggedPointDB)
        {
            bool changesExist = false;

            UserDatabase userDB = Global.navigationState.userDatabase;
            DatabaseWrapper dbconn = userDB.getCon();
            TaggedPointDB existingTaggedPointDB = null;

            // If several rows share the ID, only the first is compared.
            List<TaggedPointDB> existingTaggedPointDBList = dbconn.Query<TaggedPointDB>("select * from taggedPointDB where taggedPointID=?", taggedPointDB.taggedPointID);
            if (existingTaggedPointDBList != null)
            {
                if (existingTaggedPointDBList.Count > 0)
                    existingTaggedPointDB = existingTaggedPointDBList[0];
            }

            if (existingTaggedPointDB != null)
            {
                // An equal stored row leaves the database and queue untouched, and Save returns
                // false. dateChanged is not among the compared fields, so a differing stamp alone
                // never forces an update.
                if (DataIsTheSameAs(taggedPointDB, existingTaggedPointDB))
                {
                }
                else
                {
                    // The stamp is set before Update and before the JSON is built, so the row and
                    // the queued copy carry the same time. It is written in invariant culture so
                    // it reads the same under any device locale.
                    taggedPointDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    dbconn.Update(taggedPointDB);
                    userDB.addUploadString(TaggedPointDB_Sync.toJsonObject(taggedPointDB, false), taggedPointDB.taggedPointID, typeof(TaggedPointDB).ToString());                    
                    changesExist = true;
                }
            }
            else
            {
                // A point with no stored row follows the same stamp, write and queue steps, with
                // Insert in place of Update.
                taggedPointDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                dbconn.Insert(taggedPointDB);
                userDB.addUploadString(TaggedPointDB_Sync.toJsonObject(taggedPointDB, false), taggedPointDB.taggedPointID, typeof(TaggedPointDB).ToString());

                changesExist = true;
            }

            return changesExist;
        }

        /// <summary>
        /// The deletion is queued with toJsonObject's second argument set to true. The JSON is
        /// built from the in-memory object before the row is removed, and it is queued even if no
        /// stored row exists.
        /// </summary>
        public static void Delete(this TaggedPointDB taggedPointDB)
        {
            UserDatabase userDB = Global.navigationState.userDatabase;
            DatabaseWrapper dbconn = userDB.getCon();

            taggedPointDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            userDB.addUploadString(TaggedPointDB_Sync.toJsonObject(taggedPointDB, true), taggedPointDB.taggedPointID, typeof(TaggedPointDB).ToString());
            dbconn.Query<TaggedPointDB>("delete from TaggedPointDB where taggedPointID=?", taggedPointDB.taggedPointID);
        }


        /// <summary>
        /// Compares ten fields, including the ID and dateCreatedTicks, and returns false at the
        /// first mismatch.
        /// </summary>
        public static bool DataIsTheSameAs(this TaggedPointDB taggedPoint1, TaggedPointDB taggedPoint2)
        {
            if (taggedPoint1.taggedPointID != taggedPoint2.taggedPointID)
                return false;

            if (taggedPoint1.parentObjectID != taggedPoint2.parentObjectID)
                return false;

            if (taggedPoint1.parentObjectType != taggedPoint2.parentObjectType)
                return false;

            if (taggedPoint1.description != taggedPoint2.description)
                return false;

            if (taggedPoint1.taggedPointType != taggedPoint2.taggedPointType)
                return false;

            if (taggedPoint1.latitude != taggedPoint2.latitude)
                return false;

            if (taggedPoint1.longitude != taggedPoint2.longitude)
                return false;

            if (taggedPoint1.dateCreatedTicks != taggedPoint2.dateCreatedTicks)
                return false;

            if (taggedPoint1.contactID != taggedPoint2.contactID)
                return false;

            if (taggedPoint1.createdBy != taggedPoint2.createdBy)
                return false;

            return true;
        }

        public static void Reload(this TaggedPointDB taggedPointDB)
        {
            taggedPointDB = TaggedPointDB_Manager.getTaggedPointDB(taggedPointDB.taggedPointID);
        }
    }


}
