/*
 * Runs a full create, read, update and delete round trip for tagged points through
 * TaggedPointDB_Manager. One record is saved, read back and checked field by field. Every checked
 * field is then changed, and the record is saved and checked again. Finally it is deleted and must
 * read back as null.
 */
using System;
using SQLite;  //required for DB access

namespace BelroVan
{
    [CRTestFixture]
    public class TaggedPointDB_UnitTest
    {
        /// <summary>
        /// The parameterless public constructor lets the fixture be created without arguments.
        /// </summary>
        public TaggedPointDB_UnitTest() { }

        [CRTest]
        public void TaggedPointDB_CRUD_UnitTest()
        {
            UserDatabase userDB = Models_UnitTest_Setup.UserDatabase;

            // Two separate sets of fresh GUIDs make the updated IDs differ from the inserted ones,
            // so a stale value cannot pass the second round of checks.
            string contactID1 = Guid.NewGuid().ToString();
            string parentObjectID1 = Guid.NewGuid().ToString();

            string contactID2 = Guid.NewGuid().ToString();
            string parentObjectID2 = Guid.NewGuid().ToString();

            TaggedPointDB newTaggedPoint = new TaggedPointDB();
            newTaggedPoint.parentObjectID = parentObjectID1;
            newTaggedPoint.parentObjectType = "pot1";
            newTaggedPoint.description = "desc1";

            newTaggedPoint.taggedPointType = "tpt1";
            newTaggedPoint.latitude = 100.1;
            newTaggedPoint.longitude = 200.1;
            newTaggedPoint.dateCreatedTicks = 1000;
            newTaggedPoint.contactID = contactID1;
            newTaggedPoint.createdBy = "cb1";

            // The test never sets taggedPointID, and the reads below use whatever value the object
            // holds after Save.
            TaggedPointDB_Manager.Save(newTaggedPoint);

            TaggedPointDB DBObject1 = TaggedPointDB_Manager.getTaggedPointDB(newTaggedPoint.taggedPointID);

            CRAssert.AreEqual(parentObjectID1, DBObject1.parentObjectID, "TaggedPointDB test2.parentObjectID != parentObjectID1");
            CRAssert.AreEqual("pot1", DBObject1.parentObjectType, "TaggedPointDB test2.parentObjectType != pot1");
            CRAssert.AreEqual("desc1", DBObject1.description, "TaggedPointDB test2.description != desc1");
            CRAssert.AreEqual("tpt1", DBObject1.taggedPointType, "TaggedPointDB test2.taggedPointType != tpt1");
            // These are exact comparisons of doubles, so the stored latitude and longitude must
            // come back unchanged, not merely close.
            CRAssert.AreEqual(100.1, DBObject1.latitude, "TaggedPointDB test2.latitude != 100.1");
            CRAssert.AreEqual(200.1, DBObject1.longitude, "TaggedPointDB test2.longitude != 200.1");
            // dateCreatedTicks is cast to double so that both sides of the comparison have the
            // same type as the 1000d literal.
            CRAssert.AreEqual(1000d, (double)DBObject1.dateCreatedTicks, "TaggedPointDB test2.dateCreatedTicks != 1000");
            CRAssert.AreEqual(contactID1, DBObject1.contactID, "TaggedPointDB test2.contactID != contactID1");
            CRAssert.AreEqual("cb1", DBObject1.createdBy, "TaggedPointDB test2.createdBy != cb1");

            //Update 
            DBObject1.parentObjectID = parentObjectID2;
            DBObject1.parentObjectType = "pot2";
            DBObject1.description = "desc2";

            DBObject1.taggedPointType = "tpt2";
            DBObject1.latitude = 100.2;
            DBObject1.longitude = 200.2;
            DBObject1.dateCreatedTicks = 2000;
            DBObject1.contactID = contactID2;
            DBObject1.createdBy = "cb2";

            // Save is called again on the record read back from the database, so the same method
            // has to cover both insert and update for one ID.
            TaggedPointDB_Manager.Save(DBObject1);
            TaggedPointDB DBObject2 = TaggedPointDB_Manager.getTaggedPointDB(newTaggedPoint.taggedPointID);

            CRAssert.AreEqual(parentObjectID2, DBObject2.parentObjectID, "TaggedPointDB test2.parentObjectID != parentObjectID2");
            CRAssert.AreEqual("pot2", DBObject2.parentObjectType, "TaggedPointDB test2.parentObjectType != pot2");
            CRAssert.AreEqual("desc2", DBObject2.description, "TaggedPointDB test2.description != desc2");
            CRAssert.AreEqual("tpt2", DBObject2.taggedPointType, "TaggedPointDB test2.taggedPointType != tpt2");
            CRAssert.AreEqual(100.2, DBObject2.latitude, "TaggedPointDB test2.latitude != 100.2");
            CRAssert.AreEqual(200.2, DBObject2.longitude, "TaggedPointDB test2.longitude != 200.2");
            CRAssert.AreEqual(2000d, (double)DBObject2.dateCreatedTicks, "TaggedPointDB test2.dateCreatedTicks != 2000");
            CRAssert.AreEqual(contactID2, DBObject2.contactID, "TaggedPointDB test2.contactID != contactID2");
            CRAssert.AreEqual("cb2", DBObject2.createdBy, "TaggedPointDB test2.createdBy != cb2");

            //Delete the DB object
            TaggedPointDB_Manager.Delete(DBObject2);

            TaggedPointDB DBObject3 = TaggedPointDB_Manager.getTaggedPointDB(newTaggedPoint.taggedPointID);
            // The delete step passes only if the lookup now returns null.
            CRAssert.AreEqual(true, DBObject3 == null, "TaggedPointDB_CRUD_UnitTest Delete Failed");

        }
    }
}
