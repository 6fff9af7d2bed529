/*
 * Builds a display list for one field. Each FieldMapDB row from selectFieldMap is paired with the
 * file reference found by its fileReferenceID, and the pairs keep the order the maps came back in.
 */
using System;
using System.Collections.Generic;

namespace BelroVan
{
    public class FieldMapLogic
    {

        public FieldMapLogic() { }

        public List<FieldMapListObject> fetchingData(String fieldID)
        {
            List<FieldMapListObject> fieldMapListObject_List = new List<FieldMapListObject>();

            // Each map adds one further query for its file reference, so the number of queries
            // grows with the number of maps.
            List<FieldMapDB> fieldMaps_List = Global.navigationState.userDatabase.selectFieldMap(fieldID);
            for (int i = 0; i < fieldMaps_List.Count; i++)
            {
                FieldMapListObject fieldMapListObject = new FieldMapListObject();
                fieldMapListObject.fieldMaps = fieldMaps_List[i];
                fieldMapListObject.fileReference = FileReferenceDB_Manager.getFileReference(fieldMapListObject.fieldMaps.fileReferenceID);

                fieldMapListObject_List.Add(fieldMapListObject);
            }

            return fieldMapListObject_List;
        }
    }

    /// <summary>
    /// Holds a field map and its file reference side by side in one list entry.
    /// </summary>
    public class FieldMapListObject
    {
        public FieldMapDB fieldMaps;

        public FileReferenceDB fileReference;
    }
}
