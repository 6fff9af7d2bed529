/*
 * Describes the JSON layout of a file sync topic's history: a container with the topic ID and a
 * list of entries, each holding a file or directory's name, path, SHA1 text, size, tick
 * timestamps, operation fields and related GUIDs. The factory parses such JSON into the container.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenraTec.Sync
{
	public class FileSyncTopicHistoryFileEntry_V1
	{
		public Guid FileSyncTopicHistoryID { get; set; }
		public string FileName { get; set; }
		public string Path { get; set; }
		public string SHA1 { get; set; }
		public long FileSize { get; set; }
		public bool Active { get; set; }
		public long DateChanged { get; set; }
		public long DateCreated { get; set; }
		public long OpDate { get; set; }
		public Guid OpGroup { get; set; }
		public string By { get; set; }
		public Guid ContactID { get; set; }
		public string Op { get; set; }
		public Guid PrevID { get; set; }
		public bool IsDirectory { get; set; }

		public FileSyncTopicHistoryFileEntry_V1()
		{
			FileSyncTopicHistoryID = Guid.Empty;
			FileName = "";
			Path = "";
			SHA1 = "";
			FileSize = 0;
			Active = true;
			// Each date reads DateTime.UtcNow on its own, so the three defaults may differ by a
			// few ticks.
			DateChanged = DateTime.UtcNow.Ticks;
			DateCreated = DateTime.UtcNow.Ticks;
			OpDate = DateTime.UtcNow.Ticks;
			OpGroup = Guid.Empty;
			By = "";
			ContactID = Guid.Empty;
			Op = "";
			PrevID = Guid.Empty;
			IsDirectory = false;
		}
	}

	public class FileSyncTopicHistoryFile_V1
	{
		public Guid FileSyncTopicID { get; set; }
		public List<FileSyncTopicHistoryFileEntry_V1> Entries { get; set; }

		public FileSyncTopicHistoryFile_V1()
		{
			FileSyncTopicID = Guid.Empty;
			Entries = new List<FileSyncTopicHistoryFileEntry_V1>();
		}
	}

	public static class FileSyncTopicHistoryFile_V1_Factory
	{
		/// <summary>
		/// Newtonsoft builds objects through the parameterless constructors, so missing JSON
		/// properties keep their defaults; for example, an entry without Active stays true.
		/// </summary>
		public static FileSyncTopicHistoryFile_V1 GetObject(string JSONData)
		{
			return JsonConvert.DeserializeObject<FileSyncTopicHistoryFile_V1>(JSONData);
		}
	}
}
