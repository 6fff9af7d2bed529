namespace BelroVan
{
    /// <summary>
    /// Every property defaults to "" or false, not to GUIDs, unlike the other record classes, and
    /// no dateChanged is stamped on creation.
    /// </summary>
    public class FieldRegionDB
    {
        [SQLite.PrimaryKey ]
        public string fieldRegionID { get; set; } = "";

        public string fieldID { get; set; } = "";
        public string description { get; set; } = "";
        public string fieldRegionType { get; set; } = "";
        public string shape { get; set; } = "";
        public string shapeFormat { get; set; } = "";
        public bool obsolete { get; set; } = false;

        //This is to support syncing
        public string previousDateChanged { get; set; } = "";
        public string dateChanged { get; set; } = "";
    }
}
