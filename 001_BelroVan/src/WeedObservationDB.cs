using System.Globalization;
using System;
using SQLite;

namespace BelroVan
{
	/// <summary>
	/// Data structure for weedobservation
	/// </summary>
    public class WeedObservationDB
    {
        /// <summary>
        /// Primary key for weedobservation
        /// </summary>
        [PrimaryKey]      
        public string weedObservationID { get; set; }
        /// <summary>
        /// Foreign key for FarmContact
        /// </summary>
        public string farmContactID { get; set; }
        /// <summary>
        /// date on which the observation was performed
        /// </summary>
        public DateTime observationDate { get; set; }
        /// <summary>
        /// name of type of observation
        /// </summary>
        public string observationType { get; set; }
        /// <summary>
        /// Free-text severity, empty by default.
        /// </summary>
        public string severity { get; set; }
        /// <summary>
        /// Foreign key for FileReference
        /// </summary>
        public string fieldMapFileReferenceID { get; set; }
        /// <summary>
        /// Dropdown selection
        /// </summary>
        public string fieldVolunteerRating { get; set; }
        /// <summary>
        /// free form text
        /// </summary>
        public string notes { get; set; }
        /// <summary>
        /// Foreign key for CropPlanting
        /// </summary>
        public string cropPlantingID { get; set; }
        /// <summary>
        /// Whether the observation has been finished. Defaults to false.
        /// </summary>
        public bool complete { get; set; }
        /// <summary>
        /// Foreign key
        /// </summary>
        public string fieldID { get; set; }
        /// <summary>
        /// Foreign key for FieldOperation
        /// </summary>
        public string fieldOperationID { get; set; }
        /// <summary>
        /// Foreign key for WeedObservationRequest table.  This is used to remember the "request" and not force the user to select all the settings again.
        /// </summary>
        public string weedObservationRequestID { get; set; }
        /// <summary>
        /// the location where this observation was taken
        /// </summary>
        public string GPSLocationID { get; set; }
        /// <summary>
        /// used for conflict resolution
        /// </summary>
        public string previousDateChanged { get; set; }
        /// <summary>
        /// used for conflict resolution
        /// </summary>
        public string dateChanged { get; set; }
        /// <summary>
        /// A new observation gets a fresh GUID and the current UTC date. Every foreign key starts
        /// as the empty GUID string, not null.
        /// </summary>
        public WeedObservationDB()
        {
            weedObservationID = Guid.NewGuid().ToString();
            farmContactID = Guid.Empty.ToString();
            // The observation date is set in UTC, and upload formats it without a zone suffix.
            observationDate = DateTime.UtcNow;
            observationType = "";
            severity = "";
            fieldMapFileReferenceID = Guid.Empty.ToString();
            fieldVolunteerRating = "";
            notes = "";
            cropPlantingID = Guid.Empty.ToString();
            complete = false;
            fieldID = Guid.Empty.ToString();
            fieldOperationID = Guid.Empty.ToString();
            weedObservationRequestID = Guid.Empty.ToString();
            GPSLocationID = Guid.Empty.ToString();
            previousDateChanged = "0";
            // The change stamp is a tick count with invariant formatting; previousDateChanged "0"
            // means never synced.
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
