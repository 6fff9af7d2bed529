/*
 * Defines the JSON request that sets a company's AandL settings: login credentials, an error email
 * and an active flag. The result echoes the company ID and name along with its own Success flag
 * and error message. Active defaults to false, so a request that leaves it unset sends the company
 * as inactive.
 */
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_UpdateCompanyAandLSettings_V1
	{
		[JsonProperty]
		public Guid CompanyID { get; set; } = Guid.Empty;
		[JsonProperty]
		public string Username { get; set; } = "";
		[JsonProperty]
		public string Password { get; set; } = "";
		[JsonProperty]
		public string ErrorEmail { get; set; } = "";
		[JsonProperty]
		public bool Active { get; set; } = false;
	}

	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_UpdateCompanyAandLSettingsResult_V1
	{
		[JsonProperty]
		public bool Success { get; set; }
		[JsonProperty]
		public Guid CompanyID { get; set; } = Guid.Empty;
		[JsonProperty]
		public string CompanyName { get; set; } = "";
		/// <summary>
		/// This ErrorMessage travels inside the JSON result. It is separate from the wrapper's
		/// ErrorMessage field below.
		/// </summary>
		[JsonProperty]
		public string ErrorMessage { get; set; } = "";
	}

	/// <summary>
	/// This object is the output of company.UpdateCompanyAandLSettings
	/// </summary>
	public class UpdateCompanyAandLSettingsResult
	{
		public bool Errors =  false;
		public ServerSync_UpdateCompanyAandLSettingsResult_V1 Result;
		public string ErrorMessage = "";
	}
}
