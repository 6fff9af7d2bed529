/*
 * Copies product-mix product records between server sync payloads and the local SQLite user
 * database. On import, any local row with the incoming ProductMixProductID is deleted first. If
 * the version envelope marks the record deleted, the import stops there; otherwise a new row is
 * built from the payload and inserted, so an update is always a delete followed by an insert. The
 * extension method goes the other way, wrapping a local record in a Version envelope with user,
 * device and timestamp data next to a VersionedObject holding its fields. Any exception during
 * import is logged and not rethrown.
 */
using System;
using SQLite;
using System.Linq;
using Xamarin.Forms;
using Microsoft.Extensions.Logging;

using Newtonsoft.Json.Linq;

namespace BelroVan
{
	public static class ProductMixProductDB_Sync
	{
		public static void productMixProductSyncFromServer( System.Json.JsonObject version, System.Json.JsonObject versionedObject )
		{
			try
			{
				DatabaseWrapper	connection = Global.navigationState.userDatabase.getCon();
				{
					// Deleting before the Deleted check lets one path serve both cases: a deletion
					// ends with the row gone, and an update cannot leave a second row with the
					// same ID.
					connection.Query<ProductMixProductDB>( "delete from ProductMixProductDB where productMixProductID=?", (string)versionedObject["ProductMixProductID"] );

					if( (bool)version["Deleted"] )
					{
						return;
					}

					ProductMixProductDB productmixproduct = new ProductMixProductDB();
					productmixproduct.productMixProductID = (string)versionedObject["ProductMixProductID"];
					productmixproduct.productMixID = (string)versionedObject["ProductMixID"];
					productmixproduct.herbicideID = (string)versionedObject["HerbicideID"];
					productmixproduct.herbicide = (string)versionedObject["Herbicide"];
					// A null Rate is turned into an empty string so StringToDouble is never handed
					// null.
					productmixproduct.rate = Util.StringToDouble( (string)versionedObject["Rate"]??"" );
					productmixproduct.rateType = (string)versionedObject["RateType"];
					productmixproduct.notes = (string)versionedObject["Notes"];
					productmixproduct.hoursRainfast = (string)versionedObject["HoursRainfast"];
					productmixproduct.herbicideGroup = (string)versionedObject["HerbicideGroup"];
					productmixproduct.sortOrder = (long)versionedObject["SortOrder"];
					// Both timestamps come from the version envelope, not the versioned object, so
					// the stored pair reflects the server's change history.
					productmixproduct.previousDateChanged = (string)version["PreviousDateChanged"];
					productmixproduct.dateChanged = (string)version["DateChanged"];
					connection.Insert( productmixproduct , productmixproduct.GetType() );
				}
			}
			catch( Exception e )
			{
				Global.Logger?.LogError( e.ToString() );
			}   
		}

		public static JObject toJsonObject( this ProductMixProductDB productMixProduct, 
		                                   bool delete )
		{
			JObject version = new JObject();
			version.Add( "ObjectType", "productmixproduct" );
			version.Add( "ObjectVersion", 1 );
			version.Add( "UserID",  Global.navigationState.ClientDeviceUserDB.userid.ToString()??"");
			version.Add( "ClientDeviceID",  Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString()??"");
			// DateChanged is the current UTC tick count and PreviousDateChanged is the record's
			// stored dateChanged, so the pair states which version this change follows.
			version.Add( "DateChanged",  DateTime.UtcNow.Ticks.ToString()??"");
			version.Add( "PreviousDateChanged",  productMixProduct.dateChanged??"" );
			version.Add( "Deleted", delete );

			JObject versionedObject = new JObject();
			versionedObject.Add( "ProductMixProductID", productMixProduct.productMixProductID??"");
			versionedObject.Add( "ProductMixID",  productMixProduct.productMixID??"");
			versionedObject.Add( "HerbicideID",  productMixProduct.herbicideID??"");
			versionedObject.Add( "Herbicide", productMixProduct.herbicide );
			versionedObject.Add( "Rate", productMixProduct.rate );
			versionedObject.Add( "RateType", productMixProduct.rateType );
			versionedObject.Add( "Notes", productMixProduct.notes );
			versionedObject.Add( "HoursRainfast", productMixProduct.hoursRainfast );
			versionedObject.Add( "HerbicideGroup", productMixProduct.herbicideGroup );
			versionedObject.Add( "SortOrder", productMixProduct.sortOrder );

			JObject jsonObject = new JObject();
			jsonObject.Add( "Version", version );
			jsonObject.Add( "VersionedObject", versionedObject );

			return jsonObject;
		}
	}
}
