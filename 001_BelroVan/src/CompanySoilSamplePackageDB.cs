/*
 * Defines the SQLite row for a named soil sample package that belongs to a company, with sortOrder
 * giving its position.
 */
using System;
using System.Globalization;
using SQLite;

namespace BelroVan
{
    public class CompanySoilSamplePackageDB
    {
        [PrimaryKey]
        public String companySoilSamplePackageID { get; set; }

        public String companyID { get; set; }

        public String soilSamplePackageName { get; set; }

        public Int64 sortOrder { get; set; }

        public String previousDateChanged { get; set; }

        public String dateChanged { get; set; }

        // Note that NEW properties need to be added to the top of the file until server updates

        public CompanySoilSamplePackageDB()
        {
            // A new package gets a fresh GUID key, an empty-GUID company link, sort position 0 and
            // the current UTC tick count as its change stamp.
            companySoilSamplePackageID = Guid.NewGuid().ToString();
            companyID = Guid.Empty.ToString();
            soilSamplePackageName = "";
            sortOrder = 0;
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
