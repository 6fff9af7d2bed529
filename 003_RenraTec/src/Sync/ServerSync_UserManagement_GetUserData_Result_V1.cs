/*
 * Result shape for a user's data: profile, contact, company, admin permission strings and feature
 * flags, plus a list of the user's client devices, each with its own JSON type. Both classes use
 * OptIn serialization, so only [JsonProperty] members reach the JSON. Property initializers supply
 * the defaults, which is why the constructors are empty.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_UserManagement_GetUserData_Result_V1
	{
		[JsonProperty]
		public string UserName { get; set; } = "";
		[JsonProperty]
		public Guid UserID { get; set; } = Guid.Empty;

		[JsonProperty]
		public string UserTimeZone { get; set; } = "";
		[JsonProperty]
		public string UserType { get; set; } = "";
		[JsonProperty]
		public string FirstName { get; set; } = "";
		[JsonProperty]
		public string LastName { get; set; } = "";
		[JsonProperty]
		public string HomePhone { get; set; } = "";
		[JsonProperty]
		public string BusinessPhone { get; set; } = "";
		[JsonProperty]
		public string Cellular { get; set; } = "";
		[JsonProperty]
		public string Fax { get; set; } = "";
		[JsonProperty]
		public string AddressLine1 { get; set; } = "";
		[JsonProperty]
		public string AddressLine2 { get; set; } = "";
		[JsonProperty]
		public string City { get; set; } = "";
		[JsonProperty]
		public string Province { get; set; } = "";
		[JsonProperty]
		public string PostalCode { get; set; } = "";
		[JsonProperty]
		public string Email { get; set; } = "";
		[JsonProperty]
		public string Email2 { get; set; } = "";
		[JsonProperty]
		public Guid CompanyID { get; set; } = Guid.Empty;
		[JsonProperty]
		public string CompanyName { get; set; } = "";
		[JsonProperty]
		public string CompanyType { get; set; } = "";
		/// <summary>
		/// The bool flags have no initializer and start as false.
		/// </summary>
		[JsonProperty]
		public bool AccountDisabled { get; set; }
		[JsonProperty]
		public bool IsAdministrator { get; set; }
		/// <summary>
		/// The three admin permission values are plain strings, empty by default; nothing here
		/// interprets their format.
		/// </summary>
		[JsonProperty]
		public string AdminCropPermissions { get; set; } = "";
		[JsonProperty]
		public string AdminWeedPermissions { get; set; } = "";
		[JsonProperty]
		public string AdminHerbicidePermissions { get; set; } = "";
		[JsonProperty]
		public bool IsWelsaRexGenerationEnabled { get; set; }

		[JsonProperty]
		public bool IsQualeVexEnabled { get; set; }

		/// <summary>
		/// ClientDevices starts as an empty list rather than null, so devices can be added straight
		/// away and a result with no devices serializes as [].
		/// </summary>
		[JsonProperty]
		public List<ServerSync_UserManagement_GetUserData_Device_User_V1> ClientDevices { get; set; } = new List<ServerSync_UserManagement_GetUserData_Device_User_V1>();

		public ServerSync_UserManagement_GetUserData_Result_V1()
		{

		}
	}



	/// <summary>
	/// One device of a user. The string fields default to empty and ClientDeviceID to Guid.Empty,
	/// while the bools start false and LastAccessTimeStamp starts at 0.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_UserManagement_GetUserData_Device_User_V1
	{
		[JsonProperty]
		public Guid ClientDeviceID { get; set; } = Guid.Empty;
		[JsonProperty]
		public string DeviceDescription { get; set; } = "";
		[JsonProperty]
		public string LastAccessVersion { get; set; } = "";
		[JsonProperty]
		public string LastAccessPlatform { get; set; } = "";
		[JsonProperty]
		public bool SyncAll { get; set; }
		[JsonProperty]
		public bool SyncAllFarms { get; set; }
		[JsonProperty]
		public bool Initialized { get; set; }
		[JsonProperty]
		public bool Decommissioned { get; set; }
		[JsonProperty]
		public long LastAccessTimeStamp { get; set; }

		public ServerSync_UserManagement_GetUserData_Device_User_V1()
		{

		}
	}
}
