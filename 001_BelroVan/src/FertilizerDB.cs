/*
 * Describes one fertilizer as a SQLite row keyed by fertilizerID. It holds the n, p, k and s
 * values, liquid and packaging details, and the change stamps used by sync. The constructor fills
 * every text field except the two date-stamp strings with an empty string.
 */
using SQLite;
using System;

namespace BelroVan
{
	public class FertilizerDB
	{
		[PrimaryKey]
		public String fertilizerID { get; set; }
		public String fertilizerName { get; set; }
		public String description { get; set; }
		public int n { get; set; }
		public int p { get; set; }
		public int k { get; set; }
		public int s { get; set; }
		public double gallonsUSPerTonne { get; set; }
		public bool obsolete { get; set; }
		public bool liquid { get; set; }
		public String previousDateChanged { get; set; }
		public String dateChanged { get; set; }
		public String colDescLine1 { get; set; }
		public String colDescLine2 { get; set; }
		public String defaultUnits { get; set; }
		public String vrShortName { get; set; }
		public String packaging { get; set; }
		public bool deleted { get; set; }
		public long revisionID { get; set; }

		/// <summary>
		/// Makes a ready-to-insert row: a fresh ID, zero revision and not deleted. The sync reader
		/// relies on these defaults for fields that an older payload version does not carry.
		/// </summary>
		public FertilizerDB()
		{
			deleted = false;
			revisionID = 0;

			// Every new instance gets its own GUID. FertilizerDB_Sync overwrites it with the
			// server's ID when it rebuilds a row.
			fertilizerID = Guid.NewGuid().ToString();
			fertilizerName = "";
			description = "";
			n = 0;
			p = 0;
			k = 0;
			s = 0;
			gallonsUSPerTonne = 0;
			obsolete = false;
			liquid = false;
			colDescLine1 = "";
			colDescLine2 = "";
			defaultUnits = "";
			vrShortName = "";
			packaging = "";
		}
	}
}
