/*
 * One entry in a listing of uploaded device sync error logs, which carries a LogFileLength number
 * instead of the log text. A plain wrapper pairs a result object with an error flag and message.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_UserManagement_GetClientDeviceFileSyncErrorLogs_Result_Log_V1
	{
		[JsonProperty]
		public Guid ClientDeviceFileSyncErrorLogID { get; set; }
		[JsonProperty]
		public long UploadDateTicks { get; set; }
		[JsonProperty]
		public string Description { get; set; }
		[JsonProperty]
		public long LogFileLength { get; set; }


		public ServerSync_UserManagement_GetClientDeviceFileSyncErrorLogs_Result_Log_V1()
		{
			ClientDeviceFileSyncErrorLogID = Guid.Empty;
			UploadDateTicks = 0;
			Description = "";
			LogFileLength = 0;
		}
	}



	/// <summary>
	/// Result holds the listing-level result type; nothing here sets it, so it starts null.
	/// </summary>
	public class UserManagement_GetClientDeviceFileSyncErrorLogs_Result
	{
		public bool Errors = false;
		public string ErrorMessage = "";
		public ServerSync_UserManagement_GetClientDeviceFileSyncErrorLogs_Result_V1 Result;
	}
}
