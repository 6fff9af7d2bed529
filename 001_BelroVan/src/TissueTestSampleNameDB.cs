/*
 * SQLite row naming a tissue test sample within a field and a field area, with its own sortOrder
 * and obsolete flag. New rows get a fresh GUID, Guid.Empty text for both links, order 0, a
 * previous stamp of "0" and the current UTC ticks as dateChanged.
 */
using System;
using System.Globalization;

using SQLite;  //required for DB access

namespace BelroVan
{
    public class TissueTestSampleNameDB
    {
        [PrimaryKey]
        public string tissueTestSampleNameID { get; set; }
        public string fieldID { get; set; }
        public string tissueTestFieldAreaID { get; set; }
        public string sampleName { get; set; }
        public long sortOrder { get; set; }
        public bool obsolete { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public TissueTestSampleNameDB()
        {
            tissueTestSampleNameID = Guid.NewGuid().ToString();
            fieldID = Guid.Empty.ToString();
            tissueTestFieldAreaID = Guid.Empty.ToString();
            sampleName = "";
            sortOrder = 0;
            obsolete = false;
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
