/*
 * Defines a seed rate unit row and its import from server sync payloads. The constructor sets a
 * new GUID key, current UTC ticks as both sort order and dateChanged, and "0" as
 * previousDateChanged. Import deletes the local row with the incoming ID and returns if the
 * version is marked deleted. Otherwise it inserts a fresh row built from the payload, taking the
 * timestamps from the version envelope. Exceptions are logged and not rethrown.
 */
using System;
using System.Globalization;
using SQLite;
using System.Linq;
using Xamarin.Forms;
using Microsoft.Extensions.Logging;

using Newtonsoft.Json.Linq;

namespace BelroVan
{
	public class SeedRateUnitDB
	{
		[SQLite.PrimaryKey]
		public String seedRateUnitID { get; set; }
		public String unitOf { get; set; }
		public String unitPer { get; set; }
		public String unit { get; set; }
		public long sortOrder { get; set; }

		public string previousDateChanged { get; set; }
		public string dateChanged { get; set; }

		public SeedRateUnitDB()
		{
			seedRateUnitID = System.Guid.NewGuid().ToString();
			unitOf = "";
			unitPer = "";
			unit = "";
			sortOrder = DateTime.UtcNow.Ticks;
			previousDateChanged = "0";
			// InvariantCulture keeps the tick string free of any locale's number formatting.
			dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
		}
	}


	public static class SeedRateUnitDB_Sync
	{
		public static void seedRateUnitSyncFromServer( System.Json.JsonObject version, System.Json.JsonObject versionedObject )
		{
			try
			{
				DatabaseWrapper	connection = Global.navigationState.userDatabase.getCon();
				{
					// Deleting first turns an update into delete plus insert, so the insert below
					// does not meet an existing key.
					connection.Query<SeedRateUnitDB>( "delete from SeedRateUnitDB where seedRateUnitID=?", (string)versionedObject["SeedRateUnitID"] );

					if( (bool)version["Deleted"] )
					{
						return;
					}

					SeedRateUnitDB seedrateunit = new SeedRateUnitDB();
					seedrateunit.seedRateUnitID = (string)versionedObject["SeedRateUnitID"];
					seedrateunit.unitOf = (string)versionedObject["UnitOf"];
					seedrateunit.unitPer = (string)versionedObject["UnitPer"];
					seedrateunit.unit = (string)versionedObject["Unit"];
					seedrateunit.sortOrder = (long)versionedObject["SortOrder"];
					seedrateunit.previousDateChanged = (string)version["PreviousDateChanged"];
					seedrateunit.dateChanged = (string)version["DateChanged"];
					connection.Insert( seedrateunit );

				}
			}
			catch( Exception e )
			{
				Global.Logger?.LogError( e.ToString() );
			}   
		}
	}
}
