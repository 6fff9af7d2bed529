/*
 * Request and caller-side wrapper for creating a user account in a company. The opt-in JSON
 * request holds the user name, password and password hash, user type, name, postal address, two
 * emails, phone numbers, a directory flag and a time zone. The wrapper adds an error flag and
 * message to the server result, which stays null until assigned.
 */
using System;

using Newtonsoft.Json;

namespace RenraTec.Sync
{
	public class CreateCompanyUserAccountResult
	{
		//this is the object that comes back to the caller
		public bool Errors = false;
		public string ErrorMessage = "";
		public ServerSync_CreateCompanyUserAccountResult_V1 Result = null;
	}

	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_CreateCompanyUserAccountRequest_V1
    {
		[JsonProperty]
		public Guid CompanyID { get; set; } = Guid.Empty;
		/// <summary>
		/// AutoEmail and ShowInDirectory are plain bools and default to false.
		/// </summary>
		[JsonProperty]
		public bool AutoEmail { get; set; }
		[JsonProperty]
		public string UserName { get; set; } = "";
		[JsonProperty]
		public string Password { get; set; } = "";
		[JsonProperty]
		public string PasswordHash { get; set; } = "";
		[JsonProperty]
		public string UserType { get; set; } = "";
		[JsonProperty]
		public string FirstName { get; set; } = "";
		[JsonProperty]
		public string LastName { get; set; } = "";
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
		public string Email1 { get; set; } = "";
		[JsonProperty]
		public string Email2 { get; set; } = "";
		[JsonProperty]
		public bool ShowInDirectory { get; set; }
		[JsonProperty]
		public string HomePhone { get; set; } = "";
		[JsonProperty]
		public string BusinessPhone { get; set; } = "";
		[JsonProperty]
		public string Cellular { get; set; } = "";
		[JsonProperty]
		public string Fax { get; set; } = "";
		/// <summary>
		/// This is the only string with a non-empty default, so an unset TimeZone is sent as
		/// "Saskatchewan".
		/// </summary>
		[JsonProperty]
		public string TimeZone { get; set; } = "Saskatchewan";
    }

}
