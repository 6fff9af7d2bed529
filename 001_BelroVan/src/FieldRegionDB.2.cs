namespace BelroVan
{
    /// <summary>
    /// A new row gets a fresh GUID as its ID, like the other record classes; every other
    /// property defaults to "" or false, and no dateChanged is stamped on creation.
    /// </summary>
    public class FieldRegionDB
    {
        [SQLite.PrimaryKey ]
        public string fieldRegionID { get; set; } = System.Guid.NewGuid().ToString();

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
