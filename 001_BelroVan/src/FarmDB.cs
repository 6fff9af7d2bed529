/*
 * Defines the local SQLite row for a farm. It holds the name, location and address fields, an area
 * with its own unit text, references to other records stored as ID text, soil-test settings and
 * version stamps.
 */
using System;
using System.Globalization;
using SQLite;

namespace BelroVan
{
    public class FarmDB
    {
        /// <summary>
        /// Primary key, set to a new GUID string by the constructor.
        /// </summary>
        [PrimaryKey]
        public string farmID { get; set; }
        
        public string farmName { get; set; }
        
        public string location { get; set; }
        
        public double acres { get; set; }
        
        public string ownedByCompanyID { get; set; }
        
        public string timeZone { get; set; }
        
        public string previousDateChanged { get; set; }
        
        public string dateChanged { get; set; }

        public string fileSyncDirectoryName { get; set; }

        public bool testFarm { get; set; }

        public string country { get; set; }

        public string province { get; set; }

        public string city { get; set; }

        public bool listInDirectory { get; set; }

        public string utmZone { get; set; }

        public string yardLandLocation { get; set; }

        public string rmName { get; set; }

        public string rmNumber { get; set; }

        public string generalNotes { get; set; }

        public string primaryServiceProviderID { get; set; }

        public string soilTestPrefix { get; set; }

        /// <summary>
        /// Both sample depths are whole numbers stored as long and 0 by default, with
        /// soilTestSampleUnit kept as a separate text column.
        /// </summary>
        public long soilTestSampleDepth0 { get; set; }

        public long soilTestSampleDepth1 { get; set; }

        public string soilTestSampleUnit { get; set; }

        public string acresUnit { get; set; }

        /// <summary>
        /// Every property gets a value, so no string starts null. Text is empty, numbers 0 and
        /// flags false, except: ownedByCompanyID and primaryServiceProviderID are Guid.Empty text,
        /// previousDateChanged is "0", dateChanged is the current UTC ticks, and acresUnit has the
        /// only non-empty text default, "acres".
        /// </summary>
        public FarmDB()
        {
            this.farmID = Guid.NewGuid().ToString();
            this.farmName = "";
            this.location = "";
            this.acres = 0;
            this.ownedByCompanyID = System.Guid.Empty.ToString();
            this.timeZone = "";
            this.previousDateChanged = "0";
            this.dateChanged = System.DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            this.fileSyncDirectoryName = "";
            this.testFarm = false;
            this.country = "";
            this.province = "";
            this.city = "";
            this.listInDirectory = false;
            this.utmZone = "";
            this.yardLandLocation = "";
            this.rmName = "";
            this.rmNumber = "";
            this.generalNotes = "";
            this.primaryServiceProviderID = System.Guid.Empty.ToString();
            this.soilTestPrefix = "";
            this.soilTestSampleDepth0 = 0;
            this.soilTestSampleDepth1 = 0;
            this.soilTestSampleUnit = "";
            this.acresUnit = "acres";
        }
    }
}
