/*
 * Applies one server version of a note category to the local database. It removes any local row
 * with that ID and then, unless the version is marked deleted, inserts a row rebuilt from the
 * body. Change stamps come from the Version envelope, and errors are logged rather than thrown.
 */
using System;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using System.Linq;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
    public static class NoteCategoryDB_Sync
    {
        public static void noteCategorySyncFromServer(System.Json.JsonObject version, System.Json.JsonObject versionedObject)
        {
            try
            {
                var con = Global.navigationState.userDatabase.getCon();

                // just in case the item is already there, we delete it right away
                con.Query<NoteCategoryDB>("delete from NoteCategoryDB where noteCategoryID=?", (string)versionedObject["NoteCategoryID"]);

                if ((bool)version["Deleted"])  
                    return;

                NoteCategoryDB NoteCategory = new NoteCategoryDB();
                NoteCategory.noteCategoryID = (string)versionedObject["NoteCategoryID"];
                NoteCategory.noteCategoryName = (string)versionedObject["NoteCategoryName"];
                NoteCategory.sortOrder = (long)versionedObject["SortOrder"];
                NoteCategory.obsolete = (bool)versionedObject["Obsolete"];
                // NoteType arrives as text. A missing value becomes "", which Convert.ToInt32
                // rejects with a FormatException; the catch below logs it, and by then the old row
                // has already been removed.
                NoteCategory.noteType = Convert.ToInt32((string)versionedObject["NoteType"] ?? "");
                NoteCategory.previousDateChanged = (string)version["PreviousDateChanged"];
                NoteCategory.dateChanged = (string)version["DateChanged"];

                con.Insert(NoteCategory);
            }
            
            catch (Exception err)
            {
                Global.Logger?.LogError(err.ToString());
            }   
        }    
    }
}
