/*
 * Finds a FieldMapDB by ID and follows its fileReferenceID to a FileReferenceDB row. Both lookups
 * succeed only when exactly one row matches, and return null otherwise.
 */
using System.Collections.Generic;
using RenraTec;


namespace BelroVan
{
    public static class FieldMapDB_Manager
    {
        public static FieldMapDB getFieldMap(string fieldMapID)
        {
            List<FieldMapDB> list = Global.navigationState.userDatabase.getCon().Query<FieldMapDB>("select * from FieldMapDB where fieldMapID=?", fieldMapID);
            // Zero matches and duplicate IDs both yield null.
            if(list.Count == 1)
            {
                return list[0];
            }
            return null;
        }
        public static FileReferenceDB FileReference(this FieldMapDB fieldMapDB)
        {
            List<FileReferenceDB> list = new List<FileReferenceDB>();
            DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
            // A null map skips the query and leaves the list empty, so the method returns null
            // instead of throwing.
            if (fieldMapDB != null)
            {
                string SQL = "SELECT * FROM FileReferenceDB WHERE FileReferenceDB.fileReferenceID=?";
                list = db.Query<FileReferenceDB>(SQL, fieldMapDB.fileReferenceID);


            }
            if (list.Count == 1)
            {
                return list[0];
            }
            return null;


        }

    }
}
