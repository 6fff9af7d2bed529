/*
 * Serializable sync record for one observation, tied by GUID to a crop planting, field, farm
 * contact, work order, field operation and GPS location. It holds five numbered zone slots plus
 * one field slot, each pairing a file reference GUID with a FileRefRot double, along with notes, a
 * tick timestamp and a Complete flag. Only [JsonProperty] members are serialized, so RowID, an
 * alias of VRZoneObservationID, is not.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	[JsonObject(MemberSerialization.OptIn)]
	public class Obj_VRZoneObservation_V1 : ISyncObject
    {
		[JsonProperty]
		public Guid VRZoneObservationID { get; set; }

		[JsonProperty]
		public Guid CropPlantingID { get; set; }

		[JsonProperty]
		public Guid FieldID { get; set; }

		/// <summary>
		/// Zone slots 1 to 5 and the field slot match FileRefRotZone1 to 5 and FileRefRotField by
		/// suffix. Each reference starts as Guid.Empty and each double as 0.
		/// </summary>
		[JsonProperty]
		public Guid FileReferenceIDZone1 { get; set; }
		
		[JsonProperty]
		public Guid FileReferenceIDZone2 { get; set; }
		
		[JsonProperty]
		public Guid FileReferenceIDZone3 { get; set; }
		
		[JsonProperty]
		public Guid FileReferenceIDZone4 { get; set; }
		
		[JsonProperty]
		public Guid FileReferenceIDZone5 { get; set; }
		
		[JsonProperty]
		public string Notes { get; set; }
		
		[JsonProperty]
		public Guid FileReferenceIDField { get; set; }
		
		[JsonProperty]
		public Guid FarmContactID { get; set; }

		[JsonProperty]
		public long ObservationDateTicks { get; set; }
		
		[JsonProperty]
		public Guid FieldWorkOrderID { get; set; }

		[JsonProperty]
		public Guid FieldOperationID { get; set; }

		[JsonProperty]
		public Guid GPSLocationID { get; set; }

		[JsonProperty]
		public bool Complete { get; set; }

		[JsonProperty]
		public double FileRefRotZone1 { get; set; }

		[JsonProperty]
		public double FileRefRotZone2 { get; set; }

		[JsonProperty]
		public double FileRefRotZone3 { get; set; }

		[JsonProperty]
		public double FileRefRotZone4 { get; set; }

		[JsonProperty]
		public double FileRefRotZone5 { get; set; }

		[JsonProperty]
		public double FileRefRotField { get; set; }
		

		public Guid RowID
		{
			get { return VRZoneObservationID; }
			set { VRZoneObservationID = value; }
		}

		public Obj_VRZoneObservation_V1()
		{
			VRZoneObservationID = Guid.Empty;
			CropPlantingID = Guid.Empty;
			FieldID = Guid.Empty;
			FileReferenceIDZone1 = Guid.Empty;
			FileReferenceIDZone2 = Guid.Empty;
			FileReferenceIDZone3 = Guid.Empty;
			FileReferenceIDZone4 = Guid.Empty;
			FileReferenceIDZone5 = Guid.Empty;
			Notes = "";
			FileReferenceIDField = Guid.Empty;
			FarmContactID = Guid.Empty;
			// Defaults to the current UTC time in ticks, so an unset observation date is the
			// moment of construction.
			ObservationDateTicks = DateTime.UtcNow.Ticks;
			FieldWorkOrderID = Guid.Empty;
			FieldOperationID = Guid.Empty;
			GPSLocationID = Guid.Empty;
			Complete = false;
			FileRefRotZone1 = 0;
			FileRefRotZone2 = 0;
			FileRefRotZone3 = 0;
			FileRefRotZone4 = 0;
			FileRefRotZone5 = 0;
			FileRefRotField = 0;
			
		}
	}
}
