/*
 * Defines the SQLite row for a company, holding settings for file sync folders, soil test format
 * and sample depths, measurement units and location. The constructor gives a new company a fresh
 * GUID key, blank text fields and an empty-GUID logo reference. It also sets "acres" as the area
 * unit, "0" as the previous change stamp and the current UTC tick count as the change stamp.
 */
using System;
using SQLite;
using Newtonsoft.Json.Linq;
using System.Json;
using System.Globalization;

namespace BelroVan
{
    public class CompanyDB
    {
        /// <summary>
        /// The key is a GUID string. The constructor always generates one, so code that loads an
        /// existing company must overwrite it, as the sync code does.
        /// </summary>
        [PrimaryKey]
        public String companyID { get; set; }

        public String companyName { get; set; }

        public String description { get; set; }

        public String website { get; set; }

        public String companyType { get; set; }

        public String logoFileReferenceID { get; set; }

        public String fileSyncDirectoryName { get; set; }

        public String previousDateChanged { get; set; }

        public String dateChanged { get; set; }

        public String defaultPlantStandUnit { get; set; }

        public String acresUnit { get; set; }

        public String fileSyncRootDirectoryName { get; set; }

        public String vrSoilTestFormat { get; set; }

        /// <summary>
        /// The two sample depths are whole numbers; their unit is held separately in
        /// soilTestSampleUnit.
        /// </summary>
        public Int64 soilTestSampleDepth0 { get; set; }

        public Int64 soilTestSampleDepth1 { get; set; }
        public String soilTestSampleUnit { get; set; }

        public String country { get; set; }
        public String province { get; set; }
        public String city { get; set; }

        // New Ones need added at top until server gets update.

        public CompanyDB()
        {
            companyID = Guid.NewGuid().ToString();
            companyName = "";
            description = "";
            website = "";
            companyType = "";
            logoFileReferenceID = Guid.Empty.ToString();
            fileSyncDirectoryName = "";
            defaultPlantStandUnit = "";
            acresUnit = "acres";
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            fileSyncRootDirectoryName = "";
            vrSoilTestFormat = "";
            soilTestSampleDepth0 = 0;
            soilTestSampleDepth1 = 0;
            soilTestSampleUnit = "";
            country = "";
            province = "";
            city = "";
        }
    }
}
