using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelroVan
{
	public class InsertionQueueItem
	{
		public InsertionQueueItemType itemType;
		public List<string> changes;
		public bool singleTable;
		public bool SetDownloaded;
		public string singleTableName = "";
		public RenraTec.Sync.ChangesType changesType;
		public string MaxQueueSeq = "";
	}

	/// <summary>
	/// Class to create and parse mobile data files
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class MobileDataFile
	{
		/// <summary>
		/// OptIn serialization means only members marked JsonProperty are read, and Newtonsoft.Json
		/// will set these internal properties because the attribute is present.
		/// </summary>
		[JsonProperty]
		internal string ExportDate { get; set; }

		[JsonProperty]
		internal List<string> Changes { get; set; }
	}

	/// <summary>
	/// Static class to provide common MobileDataFile methods
	/// </summary>
	public static class MobileDataFile_Manager
	{
		/// <summary>
		/// Create a MobileDataFile from a string (a JSON string that contains a summary of all database changes)
		/// </summary>
		/// <param name="FileContents">String contents of a JSON data file</param>
		public static MobileDataFile FromString(string FileContents)
		{
			MobileDataFile toReturn = null;

			try
			{
				// Input "null" or an empty string also yields null without an exception.
				toReturn = JsonConvert.DeserializeObject<MobileDataFile>(FileContents);
			}
			catch (Exception ex)
			{
				// A parse failure is logged and swallowed, so callers get null rather than an
				// exception; the log call is skipped when no logger is set.
				Global.Logger?.LogError(ex.ToString());
			}

			return toReturn;
		}
	}
}
