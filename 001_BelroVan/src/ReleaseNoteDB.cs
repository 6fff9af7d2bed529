/*
 * Holds a release note row. A new note gets a fresh GUID key, empty version and text, and the
 * current UTC tick count as its sort order, so notes created later sort after earlier ones.
 */
using System;
using SQLite;
using Xamarin.Forms;

using Newtonsoft.Json.Linq;

namespace BelroVan
{
	public class ReleaseNoteDB
	{
		[SQLite.PrimaryKey, SQLite.Indexed]
		public String releaseNoteID { get; set; }
		public String noteVersion { get; set; }
		public String noteText { get; set; }
		public long sortOrder { get; set; }
		public bool viewed { get; set; }

		public ReleaseNoteDB()
		{
			releaseNoteID = System.Guid.NewGuid().ToString();
			noteVersion = "";
			noteText = "";
			sortOrder = DateTime.UtcNow.Ticks;
			viewed = false;
		}


	}
}
