/*
 * Assembles the crop-planting rows shown for a farm or a single field in one crop year, and offers
 * single-value lookups across the crop, variety and planting-variety tables. fetchingData turns
 * each planting into a CropPlantingsListObject with its field and planting varieties. For admins
 * it also adds placeholder rows for active farm fields that have no planting that year, then sorts
 * everything with a natural field-name comparison. The ID and name lookups share one pattern: a
 * parameterized join through the user database connection that returns an empty string unless
 * exactly one row matches. Copy duplicates one list object into another, including fresh copies of
 * its planting varieties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace BelroVan
{
    public class CropsLogic
    {
        public CropsLogic()
        {
        }

        /// <summary>
        /// Any exception, including one raised while sorting, is written to the console and
        /// replaced by an empty list, so callers never receive null.
        /// </summary>
        public static List<CropPlantingsListObject> fetchingData(int cropYear, bool admin)
        {
            List<CropPlantingsListObject> cropPlantingObjectList = new List<CropPlantingsListObject>();
            try
            {
                UserDatabase userDatabase = Global.navigationState.userDatabase;
                // The farm comes from Global.navigationState.theFarm, not from a parameter.
                var fields1 = FarmDB_Manager.CropPlantingsForCropYear(Global.navigationState.theFarm, Global.navigationState.userDatabase, cropYear);
               
                // Add CropPlanting that user can see
                foreach (CropPlantingDB cropPlanting in fields1)
                {
                    CropPlantingsListObject cropPlantingObject = new CropPlantingsListObject();
                    cropPlantingObject.cropPlanting = cropPlanting;
                    // A null field here sorts after every row that has one, per comparisonByField.
                    cropPlantingObject.field = FieldDB_Manager.getField(cropPlanting.fieldID);
                    cropPlantingObject.cropPlantingVarietyList = CropPlantingDB_Manager.CropPlantingVarieties(cropPlanting);
                    cropPlantingObjectList.Add(cropPlantingObject);
                    // assume we don't initialize what CropNames, etc. - just leave as default planting and create plussignview of what to add
                }

                if (admin)
                {
                    // // Add Fields and CrodPlantings That user can't see(like admin)
                    List<FieldDB> fields = FarmDB_Manager.Fields(Global.navigationState.theFarm, Global.navigationState.userDatabase, true);

                    // find all cropPlantinglist object with field not contained in fields list then remove those from field list
                    // then go through any remain fileds.  if they are active and of certain type  add them in. 


                    // remove CropPlantinglist object with field already contained in fields list because it is already added 
                    foreach (CropPlantingsListObject cropPlantingListObject in cropPlantingObjectList)
                    {
                        // The index is declared outside the loop, so after the search it equals
                        // fields.Count when nothing matched. Otherwise it points at the matching
                        // field, which is removed so a field already covered by a planting gets no
                        // placeholder.
                        int i;
                        for (i = 0; i < fields.Count; i++)
                        {
                            if ((cropPlantingListObject.field != null) && (fields[i].fieldID == cropPlantingListObject.field.fieldID))
                            {
                                break;
                            }
                        }
                        if (i < fields.Count)
                        {
                            fields.RemoveAt(i);
                        }
                    }

                    // fields that are not contained in current field list and add creat CropPlantingobject to go in grid list
                    foreach (FieldDB field in fields)
                    {
                        // Only active fields get a placeholder row; no planting varieties are
                        // added to it here, and its cropPlanting only gets cropYear assigned.
                        if (field.active)
                        {
                            CropPlantingsListObject cropPlantingListObject = new CropPlantingsListObject();
                            cropPlantingListObject.cropPlanting.cropYear = cropYear;
                            cropPlantingListObject.field = field;

                            cropPlantingObjectList.Add(cropPlantingListObject);
                        }

                    }
                    //compare method - for sorting the combined list for crop planting table

                }
                // The sort runs for admins and non-admins alike, so placeholder and real rows are
                // interleaved by field name.
                cropPlantingObjectList.Sort(new Comparison<CropPlantingsListObject>(comparisonByField));
                

            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                cropPlantingObjectList = new List<CropPlantingsListObject>();
            }
            return cropPlantingObjectList;
        }

        /// <summary>
        /// Lists the plantings for one field and year. Each planting's field is fetched again and
        /// kept only when its ID equals fieldId, so rows from any other field are dropped.
        /// Exceptions propagate to the caller here, since there is no catch.
        /// </summary>
        public static List<CropPlantingsListObject> getCrops(int cropYear, string fieldId)
        {
            List<CropPlantingsListObject> cropPlantingObjectList = new List<CropPlantingsListObject>();
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            var fields1 = FieldDB_Manager.CropPlantingsForCropYear(FieldDB_Manager.getField(fieldId), cropYear);

            // Add CropPlanting that user can see
            foreach (CropPlantingDB cropPlanting in fields1)
            {                
                FieldDB field = userDatabase.getField(cropPlanting.fieldID);

                if (field != null && field.fieldID == fieldId)
                {
                    CropPlantingsListObject cropPlantingObject = new CropPlantingsListObject();
                    cropPlantingObject.cropPlanting = cropPlanting;
                    cropPlantingObject.field = field;
                    cropPlantingObject.cropPlantingVarietyList = CropPlantingDB_Manager.CropPlantingVarieties(cropPlanting);
                    cropPlantingObjectList.Add(cropPlantingObject);
                    // assume we don't initialize what CropNames, etc. - just leave as default planting and create plussignview of what to add
                }
            }           
            return cropPlantingObjectList;
        }

        /// <summary>
        /// Returns the crop name reached from planting variety to variety to crop, or an empty
        /// string when the join yields zero rows or more than one.
        /// </summary>
        public static String CropNameByCPV(String cropPlantingVarietyID)
        {
            DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
            String strsql = "select * from CropDB c"; 
            strsql += " JOIN CropVarietyDB cv ON cv.CropID=c.CropID";
            strsql += " JOIN CropPlantingVarietyDB cpv ON cpv.CropVarietyID=cv.CropVarietyID";
            strsql = strsql + " where cpv.CropPlantingVarietyID=?";
            List<CropDB> CropDBList = db.Query<CropDB>(strsql, cropPlantingVarietyID);
            if (CropDBList.Count == 1)
            {
                return CropDBList[0].cropName;
            }
            return "";
        }

        /// <summary>
        /// Works like CropNameByCPV but starts from a variety ID, so only one join is needed.
        /// </summary>
        public static String CropNameByCV(String cropVarietyID)
        {
            DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
            String strsql = "select * from CropDB c";
            strsql += " JOIN CropVarietyDB cv ON cv.CropID=c.CropID";
            strsql = strsql + " where cv.CropVarietyID=?";
            List<CropDB> CropDBList = db.Query<CropDB>(strsql, cropVarietyID);
            if (CropDBList.Count == 1)
            {
                return CropDBList[0].cropName;
            }
            return "";
        }

        /// <summary>
        /// Returns the crop ID through the same two joins as CropNameByCPV; an empty string unless
        /// exactly one row matches.
        /// </summary>
        public static String CropIDByCPV(String cropPlantingVarietyID)
        {
            DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
            String strsql = "select * from CropDB c";
            strsql += " JOIN CropVarietyDB cv ON cv.CropID=c.CropID";
            strsql += " JOIN CropPlantingVarietyDB cpv ON cpv.CropVarietyID=cv.CropVarietyID";
            strsql = strsql + " where cpv.CropPlantingVarietyID=?";
            List<CropDB> CropDBList = db.Query<CropDB>(strsql, cropPlantingVarietyID);
            if (CropDBList.Count == 1)
            {
                return CropDBList[0].cropID;
            }
            return "";
        }

        public static String CropIDByCV(String cropVarietyID)
        {
            DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
            String strsql = "select * from CropDB c";
            strsql += " JOIN CropVarietyDB cv ON cv.CropID=c.CropID";
            strsql = strsql + " where cv.CropVarietyID=?";
            List<CropDB> CropDBList = db.Query<CropDB>(strsql, cropVarietyID);
            if (CropDBList.Count == 1)
            {
                return CropDBList[0].cropID;
            }
            return "";
        }

        /// <summary>
        /// Returns the variety name through one join from the planting variety; an empty string
        /// unless exactly one row matches.
        /// </summary>
        public static String VarietyNameByCPV(String cropPlantingVarietyID)
        {
            DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
            String strsql = "select * from CropVarietyDB cv";
            strsql += " JOIN CropPlantingVarietyDB cpv ON cpv.CropVarietyID=cv.CropVarietyID";
            strsql = strsql + " where cpv.CropPlantingVarietyID=?";
            List<CropVarietyDB> CropVarietyDBList = db.Query<CropVarietyDB>(strsql, cropPlantingVarietyID);
            if (CropVarietyDBList.Count == 1)
            {
                return CropVarietyDBList[0].cropVariety;
            }
            return "";
        }

        /// <summary>
        /// Reads the variety directly by ID, with no join.
        /// </summary>
        public static String VarietyNameByCV(String cropVarietyID)
        {
            DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
            String strsql = "select * from CropVarietyDB cv";
            strsql = strsql + " where cv.CropVarietyID=?";
            List<CropVarietyDB> CropVarietyDBList = db.Query<CropVarietyDB>(strsql, cropVarietyID);
            if (CropVarietyDBList.Count == 1)
            {
                return CropVarietyDBList[0].cropVariety;
            }
            return "";
        }

        /// <summary>
        /// Returns the variety ID for a planting variety, or an empty string unless exactly one row
        /// matches.
        /// </summary>
        public static String VarietyIDByCPV(String cropPlantingVarietyID)
        {
            DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
            String strsql = "select * from CropVarietyDB cv";
            strsql += " JOIN CropPlantingVarietyDB cpv ON cpv.CropVarietyID=cv.CropVarietyID";
            strsql = strsql + " where cpv.CropPlantingVarietyID=?";
            List<CropVarietyDB> CropVarietyDBList = db.Query<CropVarietyDB>(strsql, cropPlantingVarietyID);
            if (CropVarietyDBList.Count == 1)
            {
                return CropVarietyDBList[0].cropVarietyID;
            }
            return "";
        }

        /// <summary>
        /// Points one planting variety at another crop variety and persists it with
        /// CropPlantingVarietyDB_Manager.Save; nothing happens unless exactly one row has the ID.
        /// </summary>
        public static void UpdateCropPlantingVariety( String cropPlantingVarietyID, String cropVarietyID )
        {
            DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
            String strsql = "select * from CropPlantingVarietyDB";
            strsql = strsql + " where CropPlantingVarietyID=?";
            List<CropPlantingVarietyDB> CropPlantingVarietyDBList = db.Query<CropPlantingVarietyDB>(strsql, cropPlantingVarietyID);
            if (CropPlantingVarietyDBList.Count == 1)
            {
                CropPlantingVarietyDB cropPlantingVarietyDB = CropPlantingVarietyDBList[0];
                cropPlantingVarietyDB.cropVarietyID = cropVarietyID;
                CropPlantingVarietyDB_Manager.Save(cropPlantingVarietyDB);
            }
        }

        /// <summary>
        /// Thin wrapper over the user database field lookup.
        /// </summary>
        public static FieldDB FieldById(string fieldId)
        {
            return Global.navigationState.userDatabase.getField(fieldId);
        }

        /// <summary>
        /// Rows with a field sort before rows without one; two rows without fields compare equal.
        /// </summary>
        private static int comparisonByField(CropPlantingsListObject object1, CropPlantingsListObject object2)
        {
            FieldDB field1 = object1.field;
            FieldDB field2 = object2.field;

            if (field1 == null && field2 == null)
                return 0;
            else if (field1 == null)
                return 1;
            else if (field2 == null)
                return -1;
            //compare string simple
            for (int i = 0; (i < field1.fieldName.Length) && (i < field2.fieldName.Length); i++)
            {
                if (field1.fieldName[i] != field2.fieldName[i])
                {
                    // if number compare based on number
                    if ((field1.fieldName[i] < ':') && (field1.fieldName[i] > '/') && (field2.fieldName[i] < ':') && (field2.fieldName[i] > '/'))
                    {
                        return getNum(field1.fieldName.Substring(i)).CompareTo(getNum(field2.fieldName.Substring(i)));
                    }
                    else if ((field1.fieldName[i] < ':') && (field1.fieldName[i] > '/')) // if field 1 is number
                    {
                        return 1;
                    }
                    else if ((field2.fieldName[i] < ':') && (field2.fieldName[i] > '/'))
                    {
                        return -1;
                    }
                    // Two non-digits compare by character code, so uppercase letters sort before
                    // lowercase.
                    return field1.fieldName[i].CompareTo(field2.fieldName[i]);
                }
            }
            return 0;
        }

        /// <summary>
        /// Converts the leading run of ASCII digits to an int, e.g. 12B gives 12. It is called only
        /// where the first character is a digit, so the run is never empty there. A run too long
        /// for an int throws, and fetchingData's catch turns that into an empty list.
        /// </summary>
        private static int getNum(string input)
        {
            for (int i = 0; i < input.Length; i++)
            {
                if ((input[i] > '9') || (input[i] < '0'))
                {
                    return Convert.ToInt32(input.Substring(0, i));
                }
            }
            return Convert.ToInt32(input); ;
        }

        /// <summary>
        /// Copies c1's planting fields, field reference and notes onto c2's existing cropPlanting
        /// object, then appends a new CropPlantingVarietyDB for each of c1's varieties. c2's list
        /// is not cleared first, so any varieties already in it remain alongside the copies.
        /// </summary>
        public static void Copy(CropPlantingsListObject c1, CropPlantingsListObject c2)
        {
            c2.cropPlanting.acres = c1.cropPlanting.acres;
            c2.cropPlanting.acresLinkedToField = c1.cropPlanting.acresLinkedToField;
            c2.cropPlanting.consultantID = c1.cropPlanting.consultantID;
            c2.cropPlanting.cropPlantingID = c1.cropPlanting.cropPlantingID;
            c2.cropPlanting.cropToEast = c1.cropPlanting.cropToEast;
            c2.cropPlanting.cropToNorth = c1.cropPlanting.cropToNorth;
            c2.cropPlanting.cropToSouth = c1.cropPlanting.cropToSouth;
            c2.cropPlanting.cropToWest = c1.cropPlanting.cropToWest;
            c2.cropPlanting.cropYear = c1.cropPlanting.cropYear;
            c2.cropPlanting.dateChanged = c1.cropPlanting.dateChanged;
            c2.cropPlanting.dateCreated = c1.cropPlanting.dateCreated;
            c2.cropPlanting.farmID = c1.cropPlanting.farmID;
            c2.cropPlanting.fieldID = c1.cropPlanting.fieldID;
            c2.cropPlanting.harvestPercentComplete = c1.cropPlanting.harvestPercentComplete;
            c2.cropPlanting.plantingDescription = c1.cropPlanting.plantingDescription;
            c2.cropPlanting.previousDateChanged = c1.cropPlanting.previousDateChanged;
            c2.cropPlanting.seedingPercentComplete = c1.cropPlanting.seedingPercentComplete;
            // The FieldDB is shared by reference, not duplicated, so changes made through c2.field
            // show up in c1.field.
            c2.field = c1.field;
            c2.notes = c1.notes;

            foreach (CropPlantingVarietyDB cropPlantingVarietyDB in c1.cropPlantingVarietyList)
            {
                CropPlantingVarietyDB cpl = new CropPlantingVarietyDB();
                cpl.cropPlantingID = cropPlantingVarietyDB.cropPlantingID;
                cpl.cropPlantingVarietyID = cropPlantingVarietyDB.cropPlantingVarietyID;
                cpl.cropVarietyDescription = cropPlantingVarietyDB.cropVarietyDescription;
                cpl.cropVarietyID = cropPlantingVarietyDB.cropVarietyID;
                cpl.cropVarietyName = cropPlantingVarietyDB.cropVarietyName;
                cpl.dateChanged = cropPlantingVarietyDB.dateChanged;
                cpl.previousDateChanged = cropPlantingVarietyDB.previousDateChanged;
                cpl.rate = cropPlantingVarietyDB.rate;
                cpl.rateUnit = cropPlantingVarietyDB.rateUnit;
                c2.cropPlantingVarietyList.Add(cpl);
            }
        }
    }
}
