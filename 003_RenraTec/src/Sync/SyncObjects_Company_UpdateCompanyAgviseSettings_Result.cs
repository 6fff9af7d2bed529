/*
 * Defines the JSON request that sets a company's API key and active flag, and a result that
 * reports only Success. The wrapper adds an Errors flag and message.
 */
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_UpdateCompanyAgviseSettingsRequest_V1
	{
		[JsonProperty]
		public Guid CompanyID { get; set; } = Guid.Empty;
		[JsonProperty]
		public string APIKey { get; set; } = "";
		/// <summary>
		/// Defaults to false, so a request that never sets Active sends the settings as inactive.
		/// </summary>
		[JsonProperty]
		public bool Active { get; set; } = false;
	}
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_UpdateCompanyAgviseSettingsResult_V1
	{
		[JsonProperty]
		public bool Success { get; set; }
	}

	/// <summary>
	/// This object is the output of company.UpdateCompanyAgviseSettings
	/// </summary>
	public class UpdateCompanyAgviseSettingsResult
	{
		public bool Errors =  false;
		public ServerSync_UpdateCompanyAgviseSettingsResult_V1 Result;
		public string ErrorMessage = "";
	}
}
