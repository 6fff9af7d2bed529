/*
 * Request and result shapes for a consultant group's VR acre figures. The request carries a
 * CompanyID and two dates, each split into year, month and day integers. The result holds Success,
 * Errors and an error message, plus company addresses of the consultant group address type, so its
 * omit-when-unset JSON rules apply. It also holds one entry per farm with acre figures as doubles.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using NLog;

namespace RenraTec.Sync
{
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_ConsultantGroupManagement_GetConsultantGroupVRAcres_Request_V1
	{
		#region Public properties

		[JsonProperty]
		public Guid CompanyID { get; set; } = Guid.Empty;

		/// <summary>
		/// Year1, Month1 and Day1 give the first date and the 2-suffixed trio the second; each is 0
		/// until set, and 0 is not a valid month or day.
		/// </summary>
		[JsonProperty]
		public int Year1 { get; set; }

		[JsonProperty]
		public int Month1 { get; set; }

		[JsonProperty]
		public int Day1 { get; set; }

		[JsonProperty]
		public int Year2 { get; set; }

		[JsonProperty]
		public int Month2 { get; set; }

		[JsonProperty]
		public int Day2 { get; set; }
		#endregion
	}

	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_ConsultantGroupManagement_GetConsultantGroupVRAcres_Result_V1
	{
		#region Public properties

		[JsonProperty]
		public bool Success { get; set; }

		[JsonProperty]
		public bool Errors { get; set; }

		[JsonProperty]
		public string ErrorMessage { get; set; } = "";

		[JsonProperty]
		public List<ServerSync_ConsultantGroupManagement_GetConsultantGroup_CompanyAddress_V1> Addresses { get; set; } = new List<ServerSync_ConsultantGroupManagement_GetConsultantGroup_CompanyAddress_V1>();

		[JsonProperty]
		public List<ServerSync_ConsultantGroupManagement_GetConsultantGroupVRAcres_Farm_Result_V1> Farms { get; set; } = new List<ServerSync_ConsultantGroupManagement_GetConsultantGroupVRAcres_Farm_Result_V1>();

		#endregion

		/// <summary>
		/// Repeats the property defaults; the two lists come from their initializers, so neither is
		/// null on a new result.
		/// </summary>
		public ServerSync_ConsultantGroupManagement_GetConsultantGroupVRAcres_Result_V1()
		{
			Success = false;
			Errors = false;
			ErrorMessage = "";
		}
	}

	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_ConsultantGroupManagement_GetConsultantGroupVRAcres_Farm_Result_V1
	{
		#region Public Properties

		[JsonProperty]
		public string FarmName { get; set; } = "";

		/// <summary>
		/// Each acre figure is paired with a New counterpart, for VR acres, sampling acres and
		/// sampling acres with no prescription, all starting at 0.
		/// </summary>
		[JsonProperty]
		public double TotalVRAcres { get; set; }

		[JsonProperty]
		public double NewVRAcres { get; set; }
		
		[JsonProperty]
		public double SamplingAcres { get; set; }
		
		[JsonProperty]
		public double NewSamplingAcres { get; set; }
		
		[JsonProperty]
		public double SamplingAcresWithNoPrescription { get; set; }
		
		[JsonProperty]
		public double NewSamplingAcresWithNoPrescription { get; set; }

		#endregion
	}
}
