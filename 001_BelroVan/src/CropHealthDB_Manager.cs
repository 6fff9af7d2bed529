/*
 * Reads crop health rows from the user's database: a single row by ID, which is null unless
 * exactly one matches, or all of them.
 */
using System.Collections.Generic;
using System.Json;
using SQLite;

namespace BelroVan
{
    public static class CropHealthDB_Manager
    {

        public static CropHealthDB getCropHealth(string cropHealthID)
        {
            List<CropHealthDB> cropHealthDBList = Global.navigationState.userDatabase.getCon().Query<CropHealthDB>("select * from CropHealthDB where cropHealthID=?", cropHealthID);

            if (cropHealthDBList.Count == 1)
                return cropHealthDBList[0];

            return null;
        }
        public static List<CropHealthDB> getCropHealths()
        {
            // Sorted from highest SortOrder to lowest, the reverse of the ascending order other
            // lists here use.
            return Global.navigationState.userDatabase.getCon().Query<CropHealthDB>("select * from CropHealthDB order by SortOrder desc");
        }
    }
}
