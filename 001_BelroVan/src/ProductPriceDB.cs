/*
 * Defines the local price record for a product on a price list and its sync with the server. The
 * constructor fills every field, so a new object is complete before any value is assigned: fresh
 * GUIDs, zero prices, and a validity window covering the current day. On import, the existing row
 * with the incoming ID is deleted, a deleted version stops there, and otherwise a new row is built
 * from the payload. ProductGroup is read only when the envelope's ObjectVersion is 2 or more.
 * Export always labels itself version 2 and always includes ProductGroup, so its own output passes
 * that check.
 */
using System;
using SQLite;
using System.Linq;
using Xamarin.Forms;
using Microsoft.Extensions.Logging;

using Newtonsoft.Json.Linq;

namespace BelroVan
{
	public class ProductPriceDB
	{
		/// <summary>
		/// The import deletes by this column before inserting, so each price ID maps to at most one
		/// row after a sync.
		/// </summary>
		[SQLite.PrimaryKey]
		public string productPriceID { get; set; }
		public bool deleted { get; set; }
		public string productID { get; set; }
		public string priceListID { get; set; }
		public double price { get; set; }
		public string priceUnit { get; set; }
		public string description { get; set; }
		public DateTime dateFrom { get; set; }
		public DateTime dateTo { get; set; }
		public string dateFromMode { get; set; }
		public string dateToMode { get; set; }
		public string productCategory { get; set; }
		public double discount { get; set; }
		public double listPrice { get; set; }
		public bool calculatePrice { get; set; }
		public long revisionID { get; set; } //not in use
		public string productGroup { get; set; }

		public ProductPriceDB()
		{
			DateTime now = DateTime.Now;


			productPriceID = Guid.NewGuid().ToString();
			deleted = false;
			// productID and priceListID also get new GUIDs, so a fresh price points at no existing
			// product or list until they are assigned.
			productID = Guid.NewGuid().ToString();
			priceListID = Guid.NewGuid().ToString();
			price = 0;
			priceUnit = "$/tonne";
			description = "";
			// The calendar day comes from local time but is labelled Utc without conversion. On
			// local day D, dateFrom is D 00:00:00 and dateTo is D 23:59:59, both marked UTC.
			dateFrom = new DateTime(now.Year,now.Month,now.Day,0,0,0,DateTimeKind.Utc);
			dateTo = new DateTime(now.Year,now.Month,now.Day,23,59,59,DateTimeKind.Utc);
			dateFromMode = "SpringFertilizer";
			dateToMode = "SpringFertilizer";
			productCategory = "Fertilizer";
			discount = 0;
			listPrice = 0;
			calculatePrice = true;
			revisionID = 1; //not in use
			productGroup = "";
		}
	}


	public static class ProductPriceDB_Sync
	{
		public static void productPriceSyncFromServer( System.Json.JsonObject version, System.Json.JsonObject versionedObject )
		{
			try
			{
				DatabaseWrapper	connection = Global.navigationState.userDatabase.getCon();
				{
					connection.Query<ProductPriceDB>( "delete from ProductPriceDB where productPriceID=?", (string)versionedObject["ProductPriceID"] );

					if( (bool)version["Deleted"] )
					{
						return;
					}

					// ObjectVersion tells which fields the sender wrote. A version 1 payload has
					// no ProductGroup, so the constructor's empty string stays in place.
					int versionVersion = (int) version["ObjectVersion"];

					ProductPriceDB productPrice = new ProductPriceDB();
					productPrice.productPriceID = (string)versionedObject["ProductPriceID"];
					productPrice.productID = (string)versionedObject["ProductID"];
					productPrice.priceListID = (string)versionedObject["PriceListID"];
					productPrice.price = (double)versionedObject["Price"];
					productPrice.priceUnit = (string)versionedObject["PriceUnit"];
					productPrice.description = (string)versionedObject["Description"];
					// A missing DateFrom or DateTo becomes "", which Convert.ToDateTime cannot
					// parse. The exception then reaches the catch, after the old row has already
					// been deleted and before the new one is inserted.
					productPrice.dateFrom = Convert.ToDateTime((string)versionedObject["DateFrom"]??"");
					productPrice.dateTo = Convert.ToDateTime((string)versionedObject["DateTo"]??"");
					productPrice.dateFromMode = (string)versionedObject["DateFromMode"];
					productPrice.dateToMode = (string)versionedObject["DateToMode"];
					productPrice.productCategory = (string)versionedObject["ProductCategory"];
					productPrice.discount = (double)versionedObject["Discount"];
					productPrice.listPrice = (double)versionedObject["ListPrice"];
					productPrice.calculatePrice = (bool)versionedObject["CalculatePrice"];

					if( versionVersion  >= 2 )
					{
						productPrice.productGroup = (string)versionedObject["ProductGroup"];
					}

					connection.Insert( productPrice );


				}
			}
			catch( Exception e )
			{
				Global.Logger?.LogError( e.ToString() );
			}   
		}

		public static JObject toJsonObject( this ProductPriceDB productPrice, 
		                                   bool delete )
		{
			JObject version = new JObject();
			version.Add( "ObjectType", "productprice" );
			// This must stay at 2 or higher to match the import check; otherwise ProductGroup
			// would be ignored when the record comes back.
			version.Add( "ObjectVersion", 2 );
			version.Add( "UserID",  Global.navigationState.ClientDeviceUserDB.userid.ToString()??"");
			version.Add( "ClientDeviceID",  Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString()??"");
			// Unlike the product-mix envelope, this one carries no DateChanged or
			// PreviousDateChanged values.
			version.Add( "Deleted", delete );

			JObject versionedObject = new JObject();
			versionedObject.Add( "ProductPriceID", productPrice.productPriceID??"");
			versionedObject.Add( "ProductID",  productPrice.productID??"");
			versionedObject.Add( "PriceListID",  productPrice.priceListID??"");
			versionedObject.Add( "Price", productPrice.price );
			versionedObject.Add( "PriceUnit",  productPrice.priceUnit??"");
			versionedObject.Add( "Description",  productPrice.description??"");
			versionedObject.Add( "DateFrom", productPrice.dateFrom );
			versionedObject.Add( "DateTo", productPrice.dateTo );
			versionedObject.Add( "DateFromMode", productPrice.dateFromMode??"");
			versionedObject.Add( "DateToMode", productPrice.dateToMode??"");
			versionedObject.Add( "ProductCategory", productPrice.productCategory??"");
			versionedObject.Add( "Discount", productPrice.discount );
			versionedObject.Add( "ListPrice", productPrice.listPrice );
			versionedObject.Add( "CalculatePrice", productPrice.calculatePrice );
			versionedObject.Add( "ProductGroup", productPrice.productGroup  );

			JObject jsonObject = new JObject();
			jsonObject.Add( "Version", version );
			jsonObject.Add( "VersionedObject", versionedObject );

			return jsonObject;
		}

	}
}
