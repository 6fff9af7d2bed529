/*
 * SQLite row for a variable-rate prescription tied to a field, crop planting, contact and work
 * order. It holds references to map, legend and prescription files and the prescription itself as
 * JSON text. The constructor gives a new GUID key, the empty-GUID string for every ID, "" for
 * text, the current UTC time for the date and 0 for the crop year, so no column starts null. The
 * sync stamps start as "0" and the current UTC ticks.
 */
using System;
using System.Globalization;
using SQLite;


namespace BelroVan
{
    public class VariableRatePrescriptionDB
	{

		[PrimaryKey]
		public string variableRatePrescriptionID { get; set; }
		public string fieldID { get; set; }
		public string cropPlantingID { get; set; }
		public string farmContactID { get; set; }
		public string mapFileReferenceID { get; set; }
		public string prescriptionFileReferenceID { get; set; }
		public string prescriptionFileName { get; set; }
		public string machineControllerType { get; set; }
		public string prescriptionFormat { get; set; }
		/// <summary>
		/// The prescription is kept as a JSON string in one text column.
		/// </summary>
		public string prescriptionJSON { get; set; }
		public string notes { get; set; }
		public string description { get; set; }
		public DateTime prescriptionDate { get; set; }
		public string fieldWorkOrderID { get; set; }
		public string prescriptionType { get; set; }
		public string mapFileReferenceID2 { get; set; }
		public string map2Name { get; set; }
		public string legendFileReferenceID1 { get; set; }
		public string legendFileReferenceID2 { get; set; }
		/// <summary>
		/// An int crop year that stays 0 until set or synced from a version 3 envelope.
		/// </summary>
		public int nPKSTotalsCropYear {get; set;}

		public string previousDateChanged {get; set;}
		public string dateChanged { get; set; }
		

		public VariableRatePrescriptionDB()
		{
			variableRatePrescriptionID = Guid.NewGuid().ToString();
			fieldID = Guid.Empty.ToString();
			cropPlantingID = Guid.Empty.ToString();
			farmContactID = Guid.Empty.ToString();
			mapFileReferenceID = Guid.Empty.ToString();
			prescriptionFileReferenceID = Guid.Empty.ToString();
			prescriptionFileName = "";
			machineControllerType = "";
			prescriptionFormat = "";
			prescriptionJSON = "";
			notes = "";
			description = "";
			prescriptionDate = DateTime.UtcNow;
			fieldWorkOrderID = Guid.Empty.ToString();
			prescriptionType = "";
			mapFileReferenceID2 = Guid.Empty.ToString();
			// map2Name, though a name, starts as the empty-GUID string like the ID fields.
			map2Name = Guid.Empty.ToString();
			legendFileReferenceID1 = Guid.Empty.ToString();
			legendFileReferenceID2 = Guid.Empty.ToString();
			nPKSTotalsCropYear = 0;
			previousDateChanged = "0";
			// Invariant-culture UTC ticks give a plain digit string, the same form the sync header
			// uses.
			dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
		}


	}
}
