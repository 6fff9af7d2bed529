/*
 * SQLite row for an observation of up to five zones and a whole field, each with a file reference
 * ID and a rotation value. It also links to crop planting, field, contact, work order, operation
 * and GPS location. The constructor gives a new GUID key and fills every link with the empty-GUID
 * string rather than null. It sets every rotation to 0, notes to "" and complete to false. The
 * sync stamps start as "0" and the current UTC ticks.
 */
using System;
using System.Globalization;
using SQLite;

namespace BelroVan
{
	public class VRZoneObservationDB
	{
		[PrimaryKey]
		public string vrZoneObservationID { get; set; }
		public string cropPlantingID { get; set; }
		public string fieldID { get; set; }
		public string fileReferenceIDZone1 { get; set; }
		public string fileReferenceIDZone2 { get; set; }
		public string fileReferenceIDZone3 { get; set; }
		public string fileReferenceIDZone4 { get; set; }
		public string fileReferenceIDZone5 { get; set; }
		public string fileReferenceIDField { get; set; }
		public string notes { get; set; }
		public string farmContactID { get; set; }
		/// <summary>
		/// Observation time is stored as a raw tick count, not a DateTime column.
		/// </summary>
		public long observationDateTicks { get; set; }
		public string fieldWorkOrderID { get; set; }
		public string fieldOperationID { get; set; }
		public string GPSLocationID { get; set; }
		public bool complete { get; set; }
		/// <summary>
		/// Rotations pair by name with the file reference fields above, zones 1 to 5 and the field;
		/// each starts at 0.
		/// </summary>
		public double fileRefRotZone1 { get; set; }
		public double fileRefRotZone2 { get; set; }
		public double fileRefRotZone3 { get; set; }
		public double fileRefRotZone4 { get; set; }
		public double fileRefRotZone5 { get; set; }
		public double fileRefRotField { get; set; }
		public string previousDateChanged { get; set; }

		public string dateChanged { get; set; }

		public VRZoneObservationDB()
		{
			vrZoneObservationID = Guid.NewGuid().ToString();
			cropPlantingID = Guid.Empty.ToString();
			fieldID = Guid.Empty.ToString();
			fileReferenceIDZone1 = Guid.Empty.ToString();
			fileReferenceIDZone2 = Guid.Empty.ToString();
			fileReferenceIDZone3 = Guid.Empty.ToString();
			fileReferenceIDZone4 = Guid.Empty.ToString();
			fileReferenceIDZone5 = Guid.Empty.ToString();
			fileReferenceIDField = Guid.Empty.ToString();
			notes = "";
			farmContactID = Guid.Empty.ToString();
			// This uses local-clock ticks, while dateChanged below uses UTC ticks.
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
			previousDateChanged = "0";
			dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);


		}

	}
}
