/*
 * Request and result for a company export: the request carries only a CompanyID and the result a
 * Success flag, and CreateCompanyAgviseExportResult wraps that result with an error flag and
 * message.
 */
using System;

using Newtonsoft.Json;

namespace RenraTec.Sync
{
	public class CreateCompanyAgviseExportResult
	{
		//this is the object that comes back to the caller
		public bool Errors = false;
		public string ErrorMessage = "";
		public ServerSync_CreateCompanyAgviseExportResult_V1 Result = null;
	}

	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_CreateCompanyAgviseExportRequest_V1
    {
		[JsonProperty]
		public Guid CompanyID { get; set; } = Guid.Empty;
    }

	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_CreateCompanyAgviseExportResult_V1
    {
		[JsonProperty]
		public bool Success { get; set; }
    }
}
