/*
 * SQLite table row for one plant stand observation. It holds counts for up to five zones plus an
 * average, a file reference and a fileRefRot value for each zone and for the whole field, and
 * links to the planting, field, contact, work order, operation and GPS location. The constructor
 * sets links with no target to the Guid.Empty string rather than null. It gives every string
 * property a non-null starting value.
 */
using System;
using System.Globalization;
using SQLite;

namespace BelroVan
{
    public class PlantStandObservationDB
    {
        [PrimaryKey]
        public String plantStandObservationID { get; set; }
        public String cropPlantingID { get; set; }
        public String fieldID { get; set; }
        public String plantStandUnit { get; set; }
        public double plantStandZone1 { get; set; }
        public double plantStandZone2 { get; set; }
        public double plantStandZone3 { get; set; }
        public double plantStandZone4 { get; set; }
        public double plantStandZone5 { get; set; }
        /// <summary>
        /// plantStandAvg is stored as given. Nothing in this class computes it from the five zone
        /// values.
        /// </summary>
        public double plantStandAvg { get; set; }
        public String fileReferenceIDZone1 { get; set; }
        public String fileReferenceIDZone2 { get; set; }
        public String fileReferenceIDZone3 { get; set; }
        public String fileReferenceIDZone4 { get; set; }
        public String fileReferenceIDZone5 { get; set; }
        public String fileReferenceIDField { get; set; }
        public String notes { get; set; }
        public String farmContactID { get; set; }
        /// <summary>
        /// Observation time as raw DateTime ticks. The constructor fills it from local time, unlike
        /// dateChanged, which uses UTC.
        /// </summary>
        public long observationDateTicks { get; set; }
        public String fieldWorkOrderID { get; set; }
        public String fieldOperationID { get; set; }
        public String GPSLocationID { get; set; }
        public bool complete { get; set; }
        public double fileRefRotZone1 { get; set; }
        public double fileRefRotZone2 { get; set; }
        public double fileRefRotZone3 { get; set; }
        public double fileRefRotZone4 { get; set; }
        public double fileRefRotZone5 { get; set; }
        public double fileRefRotField { get; set; }

        /// <summary>
        /// The per-zone count text, rowSpacing and plantStandCountLength are read from sync
        /// payloads only when ObjectVersion is 2 or higher. Rows from older payloads keep the
        /// constructor defaults for these fields.
        /// </summary>
        public String plantStandCountsZone1 { get; set; }
        public String plantStandCountsZone2 { get; set; }
        public String plantStandCountsZone3 { get; set; }
        public String plantStandCountsZone4 { get; set; }
        public String plantStandCountsZone5 { get; set; }

        public String rowSpacing { get; set; }
        public String plantStandCountLength { get; set; }

        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public PlantStandObservationDB()
        {

            plantStandObservationID = Guid.NewGuid().ToString();
            cropPlantingID = Guid.Empty.ToString();
            fieldID = Guid.Empty.ToString();

            // The unit, row spacing and count length are free text with the unit inside the
            // string, so code that reads them gets text, not a number.
            plantStandUnit = "Plants/ft2";
            plantStandZone1 = 0;
            plantStandZone2 = 0;
            plantStandZone3 = 0;
            plantStandZone4 = 0;
            plantStandZone5 = 0;
            plantStandAvg = 0;

            // The Guid.Empty string stands for no file, for each zone and for the field.
            fileReferenceIDZone1 = Guid.Empty.ToString();
            fileReferenceIDZone2 = Guid.Empty.ToString();
            fileReferenceIDZone3 = Guid.Empty.ToString();
            fileReferenceIDZone4 = Guid.Empty.ToString();
            fileReferenceIDZone5 = Guid.Empty.ToString();
            fileReferenceIDField = Guid.Empty.ToString();

            notes = "";

            farmContactID = Guid.Empty.ToString();

            observationDateTicks = DateTime.Now.Ticks;

            fieldWorkOrderID = Guid.Empty.ToString();
            fieldOperationID = Guid.Empty.ToString();
            GPSLocationID = Guid.Empty.ToString();
            complete = false;
            fileRefRotZone1 = 0;
            fileRefRotZone2 = 0;
            fileRefRotZone3 = 0;
            fileRefRotZone4 = 0;
            fileRefRotZone5 = 0;
            fileRefRotField = 0;

            plantStandCountsZone1 = "";
            plantStandCountsZone2 = "";
            plantStandCountsZone3 = "";
            plantStandCountsZone4 = "";
            plantStandCountsZone5 = "";

            rowSpacing = "12 inches";
            plantStandCountLength = "24 inches";

            // "0" marks a row with no prior change. dateChanged is UTC ticks written as invariant
            // digits.
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);


        }
    }
}
