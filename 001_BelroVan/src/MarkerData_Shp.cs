/*
 * Links a shapefile point marker to its source file and point index. It keeps the marker's
 * starting position, plus fields for a moved position and an unsaved-changes flag.
 */
namespace BelroVan
{
    public class MarkerData_Shp : MarkerData
    {
        public ICRMapMarker CRMapMarker { get; set; }
        public GenericMap_File GenericMapFile { get; set; }
        public int PointRecordNumber { get; set; }

        public double Latitude { get; set; }
        public double Longitude { get; set; }

        public double NewLatitude { get; set; }
        public double NewLongitude { get; set; }

        public bool UnsavedChanges { get; set; }


        /// <summary>
        /// Latitude and Longitude are copied from the marker's position at construction and are not
        /// tied to the marker afterwards. NewLatitude, NewLongitude and UnsavedChanges start as 0,
        /// 0 and false.
        /// </summary>
        public MarkerData_Shp(ICRMapMarker crMapMarker, GenericMap_File genericMapFile, int pointRecordNumber)
        {
            this.CRMapMarker = crMapMarker;
            this.GenericMapFile = genericMapFile;
            this.PointRecordNumber = pointRecordNumber;

            Latitude = crMapMarker.Position.Lat;
            Longitude = crMapMarker.Position.Lon;
        }
    }
}
