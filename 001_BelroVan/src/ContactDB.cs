/*
 * Defines the local SQLite row for a contact and converts it to and from the server's sync
 * message, which pairs a version envelope with the contact's fields. contactSyncFromServer
 * replaces any local row with the same contactID, or only removes it when the envelope says
 * Deleted. It takes the change stamps from the envelope rather than from the fields. toJsonObject
 * goes the other way: it stamps a new DateChanged and passes the row's current dateChanged as
 * PreviousDateChanged, so each outgoing change names the stamp it follows.
 */
using System;
using System.Globalization;
using System.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;

namespace BelroVan
{
	public class ContactDB
	{
		[PrimaryKey]
		public string contactID { get; set; }
		public string firstName { get; set; }
		public string lastName { get; set; }
		public string homePhone { get; set; }
		public string businessPhone { get; set; }
		public string cellular { get; set; }
		public string fax { get; set; }
		public string addressLine1 { get; set; }
		public string addressLine2 { get; set; }
		public string city { get; set; }
		public string province { get; set; }
		public string postalCode { get; set; }
		public string email { get; set; }
		public string email2 { get; set; }
		/// <summary>
		/// userID is still written by toJsonObject and read by contactSyncFromServer, so removing
		/// it would change the sync message in both directions.
		/// </summary>
		[Obsolete("trying to get rid of userID from this table.  It will have to stay for synching for a while")]
		public string userID { get; set; }
		public string companyID { get; set; }
		/// <summary>
		/// Both stamps are UTC tick counts held as strings. previousDateChanged holds the stamp of
		/// the change this one replaced.
		/// </summary>
		public string previousDateChanged { get; set; }
		public string dateChanged { get; set; }

		/// <summary>
		/// All text fields start empty rather than null and both IDs start as the empty-GUID
		/// string. previousDateChanged starts at "0" to mark that there is no earlier change.
		/// </summary>
		public ContactDB()
		{
			contactID = Guid.NewGuid().ToString();
			firstName = "";
			lastName = "";
			homePhone = "";
			businessPhone = "";
			cellular = "";
			fax = "";
			addressLine1 = "";
			addressLine2 = "";
			city = "";
			province = "";
			postalCode = "";
			email = "";
			email2 = "";
			Guid userID = Guid.Empty;
			this.userID = userID.ToString();
			Guid companyID = Guid.Empty;
			this.companyID = companyID.ToString();
			previousDateChanged = "0";
			// Invariant culture keeps the tick count in plain digits whatever the device settings
			// are.
			dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
		}
	}

	public static class ContactDB_Sync
	{
		/// <summary>
		/// Errors from missing keys, casts or the database are caught and only logged. If one
		/// occurs after the delete, the contact is left absent locally.
		/// </summary>
		public static void contactSyncFromServer(JsonObject version, JsonObject versionedObject)
		{
			try
			{
				DatabaseWrapper db = Global.navigationState.userDatabase.getCon();

				// The key is read first so the old row is deleted before the rest is parsed. An
				// update therefore becomes a delete plus a fresh insert.
				String objectID = (String)versionedObject["ContactID"];

				//delete everything we might already have in the local database
				db.Query<ContactDB>("delete from ContactDB where contactID=?", objectID);

				//if it's a delete, drop everything
				if ((Boolean)version["Deleted"] == true)
				{
					// A server delete ends here, with the local row already removed.
					return;
				}

				//Create a new ContactDB object based on the JSON
				ContactDB item = new ContactDB
				{
					contactID = (String)versionedObject["ContactID"],
					firstName = (String)versionedObject["FirstName"],
					lastName = (String)versionedObject["LastName"],
					homePhone = (String)versionedObject["HomePhone"],
					businessPhone = (String)versionedObject["BusinessPhone"],
					cellular = (String)versionedObject["Cellular"],
					fax = (String)versionedObject["Fax"],
					addressLine1 = (String)versionedObject["AddressLine1"],
					addressLine2 = (String)versionedObject["AddressLine2"],
					city = (String)versionedObject["City"],
					province = (String)versionedObject["Province"],
					postalCode = (String)versionedObject["PostalCode"],
					email = (String)versionedObject["Email"],
					email2 = (String)versionedObject["Email2"],
					userID = (String)versionedObject["UserID"],
					companyID = (String)versionedObject["CompanyID"],
					previousDateChanged = (String)version["PreviousDateChanged"],
					dateChanged = (String)version["DateChanged"]
				};

				//save it to the object.
				db.Insert(item);
			}
			catch (Exception e)
			{
				//if something goes wrong, report it to the system
				Global.Logger?.LogError(e.ToString());
			}
		}

		/// <summary>
		/// Builds the outgoing message without changing the row. Passing delete as true tells the
		/// receiver to remove the contact.
		/// </summary>
		public static JObject toJsonObject(this ContactDB contactDB, Boolean delete)
		{
			//The outer version object
			JObject version = new JObject();

			//static values
			version.Add("ObjectType", "contact");
			version.Add("ObjectVersion", 1);

			version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
			version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");

			// Worked case: a row whose dateChanged is "100" goes out with PreviousDateChanged
			// "100" and DateChanged set to the current tick count. Nothing here writes the new
			// stamp back, so the row still holds "100".
			version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString());
			version.Add("PreviousDateChanged", contactDB.dateChanged ?? "");
			version.Add("Deleted", delete);

			//Now do the contents of the objext
			JObject versionedObject = new JObject();

			//unique id for the file
			versionedObject.Add("ContactID", contactDB.contactID ?? "");
			// Null fields go out as empty strings, so every key is present in VersionedObject.
			versionedObject.Add("FirstName", contactDB.firstName ?? "");
			versionedObject.Add("LastName", contactDB.lastName ?? "");
			versionedObject.Add("HomePhone", contactDB.homePhone ?? "");
			versionedObject.Add("BusinessPhone", contactDB.businessPhone ?? "");
			versionedObject.Add("Cellular", contactDB.cellular ?? "");
			versionedObject.Add("Fax", contactDB.fax ?? "");
			versionedObject.Add("AddressLine1", contactDB.addressLine1 ?? "");
			versionedObject.Add("AddressLine2", contactDB.addressLine2 ?? "");
			versionedObject.Add("City", contactDB.city ?? "");
			versionedObject.Add("Province", contactDB.province ?? "");
			versionedObject.Add("PostalCode", contactDB.postalCode ?? "");
			versionedObject.Add("Email", contactDB.email ?? "");
			versionedObject.Add("Email2", contactDB.email2 ?? "");
			// The obsolete userID is still sent so that the receiving side gets the full field
			// set.
			versionedObject.Add("UserID", contactDB.userID ?? "");
			versionedObject.Add("CompanyID", contactDB.companyID ?? "");

			//finally, add them both as its own object
			JObject ijk = new JObject();
			// The wrapper pairs the envelope and the fields under Version and VersionedObject.
			ijk.Add("Version", version);
			ijk.Add("VersionedObject", versionedObject);

			return ijk;
		}
	}
}
