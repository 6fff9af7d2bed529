/*
 * Returns every NoteCategoryDB row whose noteType is 2, ordered by SortOrder.
 */
using System.Collections.Generic;
using System.Linq;

using Xamarin;
using SQLite;

namespace BelroVan
{
    public static class NoteCategoryDB_Manager
    {
        public static List<NoteCategoryDB> getFarmNoteCategories()
        {
            DatabaseWrapper database = Global.navigationState.userDatabase.getCon();
            return database.Query<NoteCategoryDB>("SELECT * from NoteCategoryDB WHERE noteType=2 order by SortOrder");
        }
    }
}
