using System.Globalization;
using System;
using SQLite;

namespace BelroVan
{
	/// <summary>
	/// Data structure for weedobservationcropstage
	/// </summary>
    public class WeedObservationCropStageDB
    {
        /// <summary>
        /// Primary key for weedobservationcropstage
        /// </summary>
        [PrimaryKey]      
        public string weedObservationCropStageID { get; set; }
        /// <summary>
        /// Foreign key for WeedObservation
        /// </summary>
        public string weedObservationID { get; set; }
        /// <summary>
        /// date fed in from CropPlantingGetCropPlantingVarieties
        /// </summary>
        public string cropPlantingVarietyID { get; set; }
        /// <summary>
        /// date fed in from CropPlantingGetCropPlantingVarieties
        /// </summary>
        public string cropStage { get; set; }
        /// <summary>
        /// Foreign key for CropVariety
        /// </summary>
        public string cropVarietyID { get; set; }
        /// <summary>
        /// date fed in from CropPlantingGetCropPlantingVarieties
        /// </summary>
        public string cropVarietyName { get; set; }
        /// <summary>
        /// used for conflict resolution
        /// </summary>
        public string previousDateChanged { get; set; }
        /// <summary>
        /// used for conflict resolution
        /// </summary>
        public string dateChanged { get; set; }
        /// <summary>
        /// A new crop stage row gets a fresh GUID. Links it does not yet have hold the empty GUID
        /// string rather than null.
        /// </summary>
        public WeedObservationCropStageDB()
        {
            weedObservationCropStageID = Guid.NewGuid().ToString();
            weedObservationID = Guid.Empty.ToString();
            cropPlantingVarietyID = Guid.Empty.ToString();
            cropStage = "";
            cropVarietyID = Guid.Empty.ToString();
            cropVarietyName = "";
            // "0" marks a row that has never been synced.
            previousDateChanged = "0";
            // Invariant culture keeps the tick string numeric for conflict comparisons.
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
