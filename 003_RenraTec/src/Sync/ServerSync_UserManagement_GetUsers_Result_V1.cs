/*
 * Result of a user search: a list of entries, each holding a user name, a first name and a last
 * name, serialized with OptIn.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_UserManagement_GetUsers_Result_V1
	{
		[JsonProperty]
		public List<ServerSync_UserManagement_GetUsers_Result_User_V1> Users { get; set; }
		
		/// <summary>
		/// Users starts empty, not null, so a search with no matches serializes as an empty array.
		/// </summary>
		public ServerSync_UserManagement_GetUsers_Result_V1()
		{
			Users = new List<ServerSync_UserManagement_GetUsers_Result_User_V1>();
		}
	}

	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_UserManagement_GetUsers_Result_User_V1
	{
		[JsonProperty]
		public string UserName { get; set; }
		[JsonProperty]
		public string FirstName { get; set; }
		[JsonProperty]
		public string LastName { get; set; }
		
		/// <summary>
		/// All three strings default to empty rather than null.
		/// </summary>
		public ServerSync_UserManagement_GetUsers_Result_User_V1()
		{
			UserName = "";
			FirstName = "";
			LastName = "";
		}

	}
}
