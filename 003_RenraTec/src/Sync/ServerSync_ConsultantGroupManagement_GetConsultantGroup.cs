/*
 * Request and result shapes for reading a consultant group. The request names a CompanyID, and the
 * result returns the company's name, disabled flag, VRExpiry, users with role flags, addresses and
 * test farm requests, wrapped for the caller with an error flag and message. The address type
 * tracks which fields were ever assigned: each string starts as a shared placeholder and
 * DefaultAddress as -1. The getters show these as empty or false, and the ShouldSerialize methods,
 * which Newtonsoft.Json calls by name, drop unassigned fields, so JSON written from an address
 * holds only the fields that were set.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;


namespace RenraTec.Sync
{
	/// <summary>
	/// Caller-facing wrapper: Errors and ErrorMessage report failure, and Result stays null unless
	/// assigned.
	/// </summary>
	public class ConsultantGroupManagement_GetConsultantGroup_Result
	{
		//this is the object that comes back to the caller
		public bool Errors = false;
		public string ErrorMessage = "";
		public ServerSync_ConsultantGroupManagement_GetConsultantGroup_Result_V1 Result = null;
	}

	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_ConsultantGroupManagement_GetConsultantGroup_Request_V1
	{
		[JsonProperty]
		public Guid CompanyID { get; set; }
		
		public ServerSync_ConsultantGroupManagement_GetConsultantGroup_Request_V1()
		{
			CompanyID = Guid.Empty;
		}
	}

	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_ConsultantGroupManagement_GetConsultantGroup_Result_V1
	{
		[JsonProperty]
		public Guid CompanyID { get; set; } = Guid.Empty;
		
		[JsonProperty]
		public string CompanyName { get; set; } = "";
		
		[JsonProperty]
		public bool Disabled { get; set; }
		
		[JsonProperty]
		public long VRExpiry { get; set; }

		/// <summary>
		/// Lists start empty, so a result with no users, addresses or test farm requests serializes
		/// them as empty arrays rather than null.
		/// </summary>
		[JsonProperty]
		public List<ServerSync_ConsultantGroupManagement_GetConsultantGroup_User_V1> UserList { get; set; } = new List<ServerSync_ConsultantGroupManagement_GetConsultantGroup_User_V1>();

		[JsonProperty]
		public List<ServerSync_ConsultantGroupManagement_GetConsultantGroup_CompanyAddress_V1> Addresses { get; set; } = new List<ServerSync_ConsultantGroupManagement_GetConsultantGroup_CompanyAddress_V1>();

		[JsonProperty]
		public List<ServerSync_ConsultantGroupManagement_GetConsultantGroup_CreateTestFarmRequest_V1> TestFarmRequests { get; set; } = new List<ServerSync_ConsultantGroupManagement_GetConsultantGroup_CreateTestFarmRequest_V1>();

	}

	/// <summary>
	/// One group user: login and names, an Active flag and independent role and permission
	/// booleans. All flags are false from the constructor, so a new user holds no role until one is
	/// set.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_ConsultantGroupManagement_GetConsultantGroup_User_V1
	{
		[JsonProperty]
		public string UserName { get; set; }
		[JsonProperty]
		public string FirstName { get; set; }
		[JsonProperty]
		public string LastName { get; set; }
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
		public bool WholeFarmPermission { get; set; }
		[JsonProperty]
		public bool Active { get; set; }
		[JsonProperty]
		public bool IsCompanyAdministrator { get; set; }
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

		public ServerSync_ConsultantGroupManagement_GetConsultantGroup_User_V1()
		{
			UserName = "";
			FirstName = "";
			LastName = "";
			IsConsultant = false;
			IsFarmer = false;
			IsSprayOperator = false;
			IsHarvester = false;
			IsVariableRateOperator = false;
			WholeFarmPermission = false;
			Active = false;
			IsCompanyAdministrator = false;
			IsSeederOperator = false;
			IsSoilTestOperator = false;
			IsFieldOperator = false;
			IsFertilizerOperator = false;
			IsFieldScoutingOperator = false;
		}
	}

	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_ConsultantGroupManagement_GetConsultantGroup_CompanyAddress_V1
	{
		/// <summary>
		/// Sentinel marking an address string as never set. Because == compares contents, assigning
		/// this exact text also reads back as empty and is left out of JSON.
		/// </summary>
		public static string stringplaceholder = "AAAAAAAAA";

		[JsonProperty]
		public Guid CompanyAddressID { get; set; } = Guid.Empty;

		
		private string description = stringplaceholder;
		[JsonProperty]
		public string Description
		{
			// An unset Description reads as "", so the property alone cannot tell unset from
			// set-to-empty; ShouldSerializeDescription checks the backing field to tell them
			// apart.
			get
			{
				if (description == stringplaceholder)
					return "";

				return description;
			}
            // Newtonsoft.Json calls setters only for members present in incoming JSON, so a
            // deserialized address keeps the placeholder for every field the JSON left out.
            set
            {
				description = value;
            }
		}

		/// <summary>
		/// Newtonsoft.Json calls this by name before writing Description and skips the property on
		/// false. Example: a new address with only City = "Regina" set writes CompanyAddressID and
		/// City and omits the rest. A null assignment counts as set and is written as null.
		/// </summary>
		public bool ShouldSerializeDescription()
		{
			if (description != stringplaceholder)
				return true;

			return false;
		}

		/// <summary>
		/// Backing state for DefaultAddress: -1 means never set, 0 false and 1 true; only the
		/// setter moves it off -1.
		/// </summary>
		private int defaultAddress = -1;
		[JsonProperty]
		public bool DefaultAddress
		{
			get
			{
				if (defaultAddress == 1)
					return true;

				return false;
			}
            set
            {
				// Any assignment counts as set, so DefaultAddress = false is written as false
				// while an untouched value is omitted, though both read as false.
				defaultAddress = value ? 1:0;
            }
		}

        public bool ShouldSerializeDefaultAddress()
        {
            if (defaultAddress != -1)
                return true;

            return false;
        }

        /// <summary>
        /// Country, State, City, Street, PostalCode and Attn below repeat Description's placeholder
        /// field, getter and ShouldSerialize pattern.
        /// </summary>
        private string country = stringplaceholder;
		[JsonProperty]
		public string Country
		{
			get
			{
				if (country == stringplaceholder)
					return "";

				return country;
			}
            set
            {
				country = value;
            }
		}

		public bool ShouldSerializeCountry()
		{
			if (country != stringplaceholder)
				return true;

			return false;
		}

		private string state = stringplaceholder;
		[JsonProperty]
		public string State
		{
			get
			{
				if (state == stringplaceholder)
					return "";

				return state;
			}
            set
            {
				state = value;
            }
		}

		public bool ShouldSerializeState()
		{
			if (state != stringplaceholder)
				return true;

			return false;
		}

		private string city = stringplaceholder;
		[JsonProperty]
		public string City
		{
			get
			{
				if (city == stringplaceholder)
					return "";

				return city;
			}
            set
            {
				city = value;
            }
		}

		public bool ShouldSerializeCity()
		{
			if (city != stringplaceholder)
				return true;

			return false;
		}

		private string street = stringplaceholder;
		[JsonProperty]
		public string Street
        {
			get
			{
				if (street == stringplaceholder)
					return "";

				return street;
			}
			set
            {
				street = value;
            }
        }

		public bool ShouldSerializeStreet()
		{
			if (street != stringplaceholder)
				return true;

			return false;
		}

		private string postalcode = stringplaceholder;
		[JsonProperty]
		public string PostalCode
        {
			get
			{
				if (postalcode == stringplaceholder)
					return "";

				return postalcode;
			}
			set
            {
				postalcode = value;
            }
        }

		public bool ShouldSerializePostalCode()
		{
			if (postalcode != stringplaceholder)
				return true;

			return false;
		}

		private string attn = stringplaceholder;
		[JsonProperty]
		public string Attn { 
			get
			{
				if (attn == stringplaceholder)
					return "";

				return attn;
			}
			set
            {
				attn = value;
            }
		}

		/// <summary>
		/// Like every ShouldSerialize method here, this tests the backing field, since the getter
		/// returns "" both when unset and when set to empty.
		/// </summary>
		public bool ShouldSerializeAttn()
		{
			if (attn != stringplaceholder)
				return true;

			return false;
		}

	}

	/// <summary>
	/// One test farm request: request time in ticks, status text and farm name, with strings
	/// starting empty.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_ConsultantGroupManagement_GetConsultantGroup_CreateTestFarmRequest_V1
    {
		[JsonProperty]
		public long RequestDateTicks { get; set; }
		[JsonProperty]
		public string RequestStatus { get; set; } = "";
		[JsonProperty]
		public string TestFarmName { get; set; } = "";

    }

}
