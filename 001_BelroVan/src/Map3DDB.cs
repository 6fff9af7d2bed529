/*
 * Defines the SQLite row for a 3D map record tied to a field, a farm contact and a crop planting.
 * Each record has up to four map image slots, each a file reference, caption and type, plus four
 * legend file references. Map3DDB_Sync builds these rows from server data and turns them back into
 * JSON versions.
 */
using System;
using SQLite;
using Newtonsoft.Json.Linq;
using SQLitePCL;
using System.Globalization;

namespace BelroVan
{
    public class Map3DDB
    {
        [PrimaryKey]
        public string map3DID { set; get; }
        public string fieldID { set; get; }
        public string farmContactID { set; get; }
        public string cropPlantingID { set; get; }
        public string fileReferenceID1 { set; get; }
        public string fileReferenceID2 { set; get; }
        public string fileReferenceID3 { set; get; }
        public string notes { set; get; }
        public string mapCaption1 { set; get; }
        public string mapCaption2 { set; get; }
        public string mapCaption3 { set; get; }
        public string mapType1 { set; get; }
        public string mapType2 { set; get; }
        public string mapType3 { set; get; }
        public long dateCreatedTicks { set; get; }
        public bool complete { set; get; }
        /// <summary>
        /// previousDateChanged and dateChanged hold UTC tick counts as text and form the version
        /// chain: toJsonObject sends the current dateChanged as the next version's
        /// PreviousDateChanged.
        /// </summary>
        public string previousDateChanged { set; get; }
        public string dateChanged { set; get; }
        public int direction { set; get; }
        public string legendFileReferenceID1 { set; get; }
        public string legendFileReferenceID2 { set; get; }
        public string legendFileReferenceID3 { set; get; }
        public string legendFileReferenceID4 { set; get; }
        public string fileReferenceID4 { set; get; }
        public string mapCaption4 { set; get; }
        public string mapType4 { set; get; }



        public Map3DDB()
        {
            map3DID = Guid.NewGuid().ToString();
            fieldID = Guid.Empty.ToString();
            farmContactID = Guid.Empty.ToString();
            cropPlantingID = Guid.Empty.ToString();
            fileReferenceID1 = Guid.Empty.ToString();
            fileReferenceID2 = Guid.Empty.ToString();
            fileReferenceID3 = Guid.Empty.ToString();
            notes = "";
            mapCaption1 = "";
            mapCaption2 = "";
            mapCaption3= "";
            mapType1 = "";
            mapType2 = "";
            mapType3 = "";
            // dateCreatedTicks uses local time while dateChanged below uses UTC, so the two differ
            // by the device's UTC offset even when both are set at the same moment.
            dateCreatedTicks = DateTime.Now.Ticks;
            complete = false;
            previousDateChanged = "0";
            // Invariant culture keeps the tick text independent of the device culture.
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            direction = 0;
            legendFileReferenceID1 = Guid.Empty.ToString();
            legendFileReferenceID2 = Guid.Empty.ToString();
            legendFileReferenceID3 = Guid.Empty.ToString();
            legendFileReferenceID4 = Guid.Empty.ToString();
            fileReferenceID4 = Guid.Empty.ToString();
            mapCaption4 = "";
            mapType4 = "";
        }
    }
}
