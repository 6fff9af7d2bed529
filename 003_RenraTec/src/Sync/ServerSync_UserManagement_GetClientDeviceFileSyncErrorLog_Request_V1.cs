/*
 * Three types for fetching one uploaded device sync error log. A request carries the log ID; a
 * JSON result holds the upload ticks, description and log text; and a plain wrapper pairs that
 * result with an error flag and message.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_UserManagement_GetClientDeviceFileSyncErrorLog_Request_V1
	{
		[JsonProperty]
		public Guid ClientDeviceFileSyncErrorLogID { get; set; }

		public ServerSync_UserManagement_GetClientDeviceFileSyncErrorLog_Request_V1()
		{
			ClientDeviceFileSyncErrorLogID = Guid.Empty;
		}
	}



	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_UserManagement_GetClientDeviceFileSyncErrorLog_Result_V1
	{
		[JsonProperty]
		public Guid ClientDeviceFileSyncErrorLogID { get; set; }
		[JsonProperty]
		public long UploadDateTicks { get; set; }
		[JsonProperty]
		public string Description { get; set; }
		[JsonProperty]
		public string LogFileText { get; set; }


		public ServerSync_UserManagement_GetClientDeviceFileSyncErrorLog_Result_V1()
		{
			ClientDeviceFileSyncErrorLogID = Guid.Empty;
			UploadDateTicks = 0;
			Description = "";
			LogFileText = "";
		}
	}


	/// <summary>
	/// This wrapper has no JSON attributes. Errors and ErrorMessage start as false and "", and
	/// Result stays null until it is assigned.
	/// </summary>
	public class UserManagement_GetClientDeviceFileSyncErrorLog_Result
	{
		public bool Errors = false;
		public string ErrorMessage = "";
		public ServerSync_UserManagement_GetClientDeviceFileSyncErrorLog_Result_V1 Result;
	}
}
