/*
 * Data shapes for a certification listing: an empty request, a reply holding a list of companies
 * or farms, and for each of them its certification entries and integrations. The wire classes use
 * opt-in serialization, so Json.NET reads and writes only members marked JsonProperty. Each list
 * starts empty, so a reply that omits a list leaves it empty rather than null.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenraTec.Sync
{
	/// <summary>
	/// Same wrapper shape as the results built in CropRecordsServer: an error flag, error text that
	/// starts empty rather than null, and the reply payload.
	/// </summary>
	public class Admin_GetCertifications_Result
	{
		public const string SYBEBEXCertified = "SYBEBEX";
		public const string Uncertified = "Uncertified";
		public const string Certified = "Certified";
		public const string AuthorizedCertifier = "Authorized Certifier";
		public bool Errors;
		public string ErrorMessage = "";
		public ServerSync_Admin_GetCertifications_Result_V1 Result;
	}

	/// <summary>
	/// Has no members, so under opt-in serialization it serializes to an empty JSON object.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_Admin_GetCertifications_Request_V1
	{
	}

	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_Admin_GetCertifications_Result_V1
	{
		[JsonProperty]
		public bool Success { get; set; }

		[JsonProperty]
		public List<ServerSync_Admin_CertificationCompany_Result_V1> Companies { get; set; } = new List<ServerSync_Admin_CertificationCompany_Result_V1>();
	}

	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_Admin_CertificationCompany_Result_V1
	{
		/// <summary>
		/// Guid.Empty is the value left in place when the reply omits the ID.
		/// </summary>
		[JsonProperty]
		public Guid CompanyOrFarmID { get; set; } = Guid.Empty;
		[JsonProperty]
		public string CompanyOrFarmName { get; set; }
		[JsonProperty]
		public string CompanyOrFarmType { get; set; }
		[JsonProperty]
		public List<ServerSync_Admin_CompanyCertification_Result_V1> Certifications { get; set; } = new List<ServerSync_Admin_CompanyCertification_Result_V1>();
		[JsonProperty]
		public List<ServerSync_Admin_CompanyIntegration_Result_V1> Integrations { get; set; } = new List<ServerSync_Admin_CompanyIntegration_Result_V1>();
	}

	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_Admin_CompanyCertification_Result_V1
	{
		[JsonProperty]
		public string CertificationType { get; set; } = string.Empty;
		[JsonProperty]
		public string CertificationCategory { get; set; } = string.Empty;
	}
}
