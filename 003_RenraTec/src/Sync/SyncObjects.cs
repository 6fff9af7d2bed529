/*
 * Data-transfer classes for synced records, serialized by Newtonsoft.Json under opt-in rules so
 * that only members marked [JsonProperty] are written or read. Most classes implement ISyncObject
 * and expose RowID, an unserialized alias that reads and writes the class's own primary-key Guid,
 * so callers can address any row by one name while the JSON carries the table-specific key.
 * Defaults come from property initializers or parameterless constructors, giving Guid.Empty keys
 * and empty strings. Json.NET builds each object through that constructor before assigning values,
 * so any property missing from the incoming JSON keeps its default.
 */
using Newtonsoft.Json;
using System;
////////////behlow begin automatically generated class serializations

namespace RenraTec.Sync
{
	/// <summary>
	/// Address row keyed by AddressID; every string defaults to "" rather than null, so a new
	/// address serializes unset fields as empty strings.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class Obj_Address_V1 : ISyncObject
	{
		/// <summary>
		/// RowID carries no [JsonProperty], so under OptIn it never appears in JSON; setting it
		/// changes AddressID, which is what gets serialized.
		/// </summary>
		public Guid RowID { get { return AddressID; } set { AddressID = value; } }
		////////primary key needs to always be serialized
		[JsonProperty]
		public Guid AddressID { get; set; } = Guid.Empty;

		[JsonProperty]
		public string Country { get; set; } = "";

		[JsonProperty]
		public string State { get; set; } = "";

		[JsonProperty]
		public string City { get; set; } = "";

		[JsonProperty]
		public string Street { get; set; } = "";

		[JsonProperty]
		public string PostalCode { get; set; } = "";

		[JsonProperty]
		public string Attn { get; set; } = "";
	}

	/// <summary>
	/// Links a bay-map report to a bay map by ID; it does not implement ISyncObject and has no
	/// RowID, and with no initializers its Guids start as Guid.Empty.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class Obj_BayMapReportFields_V1
	{
		////////primary key needs to always be serialized
		[JsonProperty]
		public Guid BayMapReportFieldID { get; set; }

		[JsonProperty]
		public Guid BayMapReportID { get; set; }

		[JsonProperty]
		public Guid BayMapID { get; set; }
	}
	/// <summary>
	/// Bay-map report header; like the class above it has no RowID and no ISyncObject, and
	/// Description starts as null because nothing initializes it.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class Obj_BayMapReports_V1
	{
		////////primary key needs to always be serialized
		[JsonProperty]
		public Guid BayMapReportID { get; set; }

		[JsonProperty]
		public Guid FarmID { get; set; }

		[JsonProperty]
		public string Description { get; set; }

		[JsonProperty]
		public Guid FarmContactID { get; set; }

		/// <summary>
		/// A DateTime travels as its Ticks count in an Int64; new DateTime(ReportDateTicks)
		/// rebuilds it with Kind Unspecified.
		/// </summary>
		[JsonProperty]
		public Int64 ReportDateTicks { get; set; }
	}
	/// <summary>
	/// Bay-map record tying a field, contact and crop planting to three file references, each
	/// paired with a caption, plus notes.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class Obj_BayMap_V1 : ISyncObject
	{
		public Guid RowID { get { return BayMapID; } set { BayMapID = value; } }
		/// <summary>
		/// Complete has no initializer, so a new map starts as false.
		/// </summary>
		[JsonProperty]
		public bool Complete { get; set; }

		[JsonProperty]
		public Guid BayMapID { get; set; } = Guid.Empty;

		[JsonProperty]
		public Guid FieldID { get; set; } = Guid.Empty;

		[JsonProperty]
		public Guid FarmContactID { get; set; } = Guid.Empty;

		[JsonProperty]
		public Guid FileReferenceID1 { get; set; } = Guid.Empty;

		[JsonProperty]
		public Guid FileReferenceID2 { get; set; } = Guid.Empty;

		[JsonProperty]
		public Guid FileReferenceID3 { get; set; } = Guid.Empty;

		[JsonProperty]
		public Guid CropPlantingID { get; set; } = Guid.Empty;

		[JsonProperty]
		public string Notes { get; set; } = "";

		[JsonProperty]
		public string MapCaption1 { get; set; } = "";

		[JsonProperty]
		public string MapCaption2 { get; set; } = "";

		[JsonProperty]
		public string MapCaption3 { get; set; } = "";

		/// <summary>
		/// Set to the UTC time at which the instance is built; after deserialization that value
		/// remains only if the JSON omits DateCreatedTicks, because Json.NET assigns present
		/// properties after construction.
		/// </summary>
		[JsonProperty]
		public Int64 DateCreatedTicks { get; set; } = DateTime.UtcNow.Ticks;
	}
	/// <summary>
	/// Joins a company to an address; the constructor rather than initializers sets the Guid.Empty
	/// keys, a false DefaultAddress and an empty description.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class Obj_CompanyAddress_V1 : ISyncObject
	{
		public Guid RowID { get { return CompanyAddressID; } set { CompanyAddressID = value; } }
		////////primary key needs to always be serialized
		[JsonProperty]
		public Guid CompanyAddressID { get; set; }

		[JsonProperty]
		public Guid CompanyID { get; set; }

		[JsonProperty]
		public Guid AddressID { get; set; }

		[JsonProperty]
		public string Description { get; set; }

		[JsonProperty]
		public bool DefaultAddress { get; set; }

		public Obj_CompanyAddress_V1()
		{
			this.CompanyAddressID = Guid.Empty;
			this.CompanyID = Guid.Empty;
			this.AddressID = Guid.Empty;
			DefaultAddress = false;
			Description = "";
		}


	}
	/// <summary>
	/// Per-contact role flags within a company; with no initializers every flag starts false and
	/// every Guid as Guid.Empty.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class Obj_CompanyContactRole_V1 : ISyncObject
	{
		public Guid RowID { get { return CompanyContactRoleID; } set { CompanyContactRoleID = value; } }
		////////primary key needs to always be serialized
		[JsonProperty]
		public Guid CompanyContactRoleID { get; set; }

		[JsonProperty]
		public Guid CompanyID { get; set; }

		[JsonProperty]
		public Guid ContactID { get; set; }

		[JsonProperty]
		public bool IsConsultant { get; set; }

		[JsonProperty]
		public bool IsFarmer { get; set; }

		[JsonProperty]
		public bool IsSprayOperator { get; set; }

		[JsonProperty]
		public bool IsHarvester { get; set; }

		[JsonProperty]
		public bool IsVariableRateOperator { get; set; }

		[JsonProperty]
		public bool IsSeederOperator { get; set; }

		[JsonProperty]
		public bool IsSoilTestOperator { get; set; }

		[JsonProperty]
		public bool IsFieldOperator { get; set; }

		[JsonProperty]
		public bool IsFertilizerOperator { get; set; }

		[JsonProperty]
		public bool IsFieldScoutingOperator { get; set; }

		[JsonProperty]
		public bool WholeFarmPermission { get; set; }

		[JsonProperty]
		public bool Active { get; set; }

		[JsonProperty]
		public bool IsCompanyAdministrator { get; set; }
	}
	/// <summary>
	/// Named crop-health entry per company, defaulting to an empty name.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class Obj_CompanyCropHealth_V1 : ISyncObject
	{
		public Guid RowID { get { return CompanyCropHealthID; } set { CompanyCropHealthID = value; } }
		////////primary key needs to always be serialized
		[JsonProperty]
		public Guid CompanyCropHealthID { get; set; }

		[JsonProperty]
		public Guid CompanyID { get; set; }

		[JsonProperty]
		public string CropHealthName { get; set; }

		/// <summary>
		/// SortOrder is a string, so it is written as a JSON string and defaults to "0"; compared
		/// as text, "10" sorts before "9".
		/// </summary>
		[JsonProperty]
		public string SortOrder { get; set; }

		public Obj_CompanyCropHealth_V1()
		{
			this.CompanyCropHealthID = Guid.Empty;
			this.CompanyID = Guid.Empty;
			this.SortOrder = "0";
			this.CropHealthName = "";
		}
	}
	/// <summary>
	/// Per-company settings for one crop: three VR name fields and a favorite flag, set to empty
	/// strings and false by the constructor.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class Obj_CompanyCropSetting_V1 : ISyncObject
	{
		public Guid RowID { get { return CompanyCropSettingID; } set { CompanyCropSettingID = value; } }
		////////primary key needs to always be serialized
		[JsonProperty]
		public Guid CompanyCropSettingID { get; set; }

		[JsonProperty]
		public Guid CompanyID { get; set; }

		[JsonProperty]
		public Guid CropID { get; set; }

		[JsonProperty]
		public string VRShortName { get; set; }

		[JsonProperty]
		public string VRFertLimitGroup { get; set; }

		[JsonProperty]
		public string VRPrescFileShortName { get; set; }

		[JsonProperty]
		public bool Favorite { get; set; }

		public Obj_CompanyCropSetting_V1()
		{
			this.CompanyCropSettingID = Guid.Empty;
			this.CompanyID = Guid.Empty;
			this.CropID = Guid.Empty;
			this.VRShortName = "";
			this.VRFertLimitGroup = "";
			this.VRPrescFileShortName = "";
			this.Favorite = false;
		}
	}
	/// <summary>
	/// Season-scoped mapping note for a company's farm; Season is free text and starts empty.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class Obj_CompanyFarmMappingNote_V1 : ISyncObject
	{
		public Guid RowID { get { return CompanyFarmMappingNoteID; } set { CompanyFarmMappingNoteID = value; } }
		////////primary key needs to always be serialized
		[JsonProperty]
		public Guid CompanyFarmMappingNoteID { get; set; }

		[JsonProperty]
		public Guid CompanyID { get; set; }

		[JsonProperty]
		public Guid FarmID { get; set; }

		[JsonProperty]
		public string Season { get; set; }

		[JsonProperty]
		public string Note { get; set; }

		public Obj_CompanyFarmMappingNote_V1()
		{
			this.CompanyFarmMappingNoteID = Guid.Empty;
			this.CompanyID = Guid.Empty;
			this.FarmID = Guid.Empty;
			this.Season = "";
			this.Note = "";
		}
	}
	/// <summary>
	/// Farm-level counterpart of the company contact role flags, scoped by CompanyID and FarmID; it
	/// has no IsCompanyAdministrator, and every flag starts false.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class Obj_CompanyFarmPermission_V1 : ISyncObject
	{
		public Guid RowID { get { return CompanyFarmPermissionID; } set { CompanyFarmPermissionID = value; } }
		////////primary key needs to always be serialized
		[JsonProperty]
		public Guid CompanyFarmPermissionID { get; set; }

		[JsonProperty]
		public Guid CompanyID { get; set; }

		[JsonProperty]
		public Guid FarmID { get; set; }

		[JsonProperty]
		public bool IsConsultant { get; set; }

		[JsonProperty]
		public bool IsFarmer { get; set; }

		[JsonProperty]
		public bool IsSprayOperator { get; set; }

		[JsonProperty]
		public bool IsHarvester { get; set; }

		[JsonProperty]
		public bool IsVariableRateOperator { get; set; }

		[JsonProperty]
		public bool IsSeederOperator { get; set; }

		[JsonProperty]
		public bool IsSoilTestOperator { get; set; }

		[JsonProperty]
		public bool IsFieldOperator { get; set; }

		[JsonProperty]
		public bool IsFertilizerOperator { get; set; }

		[JsonProperty]
		public bool IsFieldScoutingOperator { get; set; }

		[JsonProperty]
		public bool WholeFarmPermission { get; set; }

		[JsonProperty]
		public bool Active { get; set; }
	}
	/// <summary>
	/// Season note on farm responsibility, with the same shape and defaults as the mapping note.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class Obj_CompanyFarmResponsibilityNote_V1 : ISyncObject
	{
		public Guid RowID { get { return CompanyFarmResponsibilityNoteID; } set { CompanyFarmResponsibilityNoteID = value; } }
		////////primary key needs to always be serialized
		[JsonProperty]
		public Guid CompanyFarmResponsibilityNoteID { get; set; }

		[JsonProperty]
		public Guid CompanyID { get; set; }

		[JsonProperty]
		public Guid FarmID { get; set; }

		[JsonProperty]
		public string Season { get; set; }

		[JsonProperty]
		public string Note { get; set; }

		public Obj_CompanyFarmResponsibilityNote_V1()
		{
			this.CompanyFarmResponsibilityNoteID = Guid.Empty;
			this.CompanyID = Guid.Empty;
			this.FarmID = Guid.Empty;
			this.Season = "";
			this.Note = "";
		}
	}
	/// <summary>
	/// Gives a farm contact a free-text Responsibility for one season on a company's farm; every
	/// key starts as Guid.Empty.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class Obj_CompanyFarmResponsibility_V1 : ISyncObject
	{
		public Guid RowID { get { return CompanyFarmResponsibilityID; } set { CompanyFarmResponsibilityID = value; } }
		////////primary key needs to always be serialized
		[JsonProperty]
		public Guid CompanyFarmResponsibilityID { get; set; }

		[JsonProperty]
		public Guid CompanyID { get; set; }

		[JsonProperty]
		public Guid FarmID { get; set; }

		[JsonProperty]
		public Guid FarmContactID { get; set; }

		[JsonProperty]
		public string Season { get; set; }

		[JsonProperty]
		public string Responsibility { get; set; }

		public Obj_CompanyFarmResponsibility_V1()
		{
			this.CompanyFarmResponsibilityID = Guid.Empty;
			this.CompanyID = Guid.Empty;
			this.FarmID = Guid.Empty;
			this.FarmContactID = Guid.Empty;
			this.Season = "";
			this.Responsibility = "";
		}
	}
	/// <summary>
	/// Season note for Rx and reports on a company's farm, with the same defaults as the other note
	/// classes.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class Obj_CompanyFarmRxandReportsNote_V1 : ISyncObject
	{
		public Guid RowID { get { return CompanyFarmRxandReportsNoteID; } set { CompanyFarmRxandReportsNoteID = value; } }
		////////primary key needs to always be serialized
		[JsonProperty]
		public Guid CompanyFarmRxandReportsNoteID { get; set; }

		[JsonProperty]
		public Guid CompanyID { get; set; }

		[JsonProperty]
		public Guid FarmID { get; set; }

		[JsonProperty]
		public string Season { get; set; }

		[JsonProperty]
		public string Note { get; set; }

		public Obj_CompanyFarmRxandReportsNote_V1()
		{
			this.CompanyFarmRxandReportsNoteID = Guid.Empty;
			this.CompanyID = Guid.Empty;
			this.FarmID = Guid.Empty;
			this.Season = "";
			this.Note = "";
		}
	}
	/// <summary>
	/// Per-field detail under an Rx operation, linked by CompanyFarmRxOperationID and FieldID;
	/// NotRequired starts false.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class Obj_CompanyFarmRxOperationFieldDetail_V1 : ISyncObject
	{
		public Guid RowID { get { return CompanyFarmRxOperationFieldDetailID; } set { CompanyFarmRxOperationFieldDetailID = value; } }
		[JsonProperty]
		public bool NotRequired { get; set; }

		[JsonProperty]
		public Guid CompanyFarmRxOperationFieldDetailID { get; set; } = Guid.Empty;

		[JsonProperty]
		public Guid CompanyFarmRxOperationID { get; set; } = Guid.Empty;

		[JsonProperty]
		public Guid FieldID { get; set; } = Guid.Empty;

		public Obj_CompanyFarmRxOperationFieldDetail_V1()
		{
			this.CompanyFarmRxOperationFieldDetailID = Guid.Empty;
			this.CompanyFarmRxOperationID = Guid.Empty;
			this.FieldID = Guid.Empty;
			this.NotRequired = false;
		}
	}
	/// <summary>
	/// Rx operation for a farm and season, with free-text Operation and OperationType that start
	/// empty.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class Obj_CompanyFarmRxOperation_V1 : ISyncObject
	{
		public Guid RowID { get { return CompanyFarmRxOperationID; } set { CompanyFarmRxOperationID = value; } }
		////////primary key needs to always be serialized
		[JsonProperty]
		public Guid CompanyFarmRxOperationID { get; set; }

		[JsonProperty]
		public Guid CompanyID { get; set; }

		[JsonProperty]
		public Guid FarmID { get; set; }

		[JsonProperty]
		public string Season { get; set; }

		[JsonProperty]
		public string Operation { get; set; }

		[JsonProperty]
		public string OperationType { get; set; }

		public Obj_CompanyFarmRxOperation_V1()
		{
			this.CompanyFarmRxOperationID = Guid.Empty;
			this.CompanyID = Guid.Empty;
			this.FarmID = Guid.Empty;
			this.Season = "";
			this.Operation = "";
			this.OperationType = "";
		}
	}
	/// <summary>
	/// Company-specific settings for a farm: a numeric FarmNumber and a sales-region ID.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class Obj_CompanyFarmSetting_V1 : ISyncObject
	{
		public Guid RowID { get { return CompanyFarmSettingID; } set { CompanyFarmSettingID = value; } }
		/// <summary>
		/// FarmNumber is an Int64 with no initializer, so an unset value serializes as 0.
		/// </summary>
		[JsonProperty]
		public Int64 FarmNumber { get; set; }

		[JsonProperty]
		public Guid CompanyFarmSettingID { get; set; } = Guid.Empty;

		[JsonProperty]
		public Guid CompanyID { get; set; } = Guid.Empty;

		[JsonProperty]
		public Guid FarmID { get; set; } = Guid.Empty;

		[JsonProperty]
		public Guid CompanySalesRegionID { get; set; } = Guid.Empty;
	}
}
///////////above end automatically generated class serializations
