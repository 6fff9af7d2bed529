/*
 * Defines the local SQLite row for a company's VR legend and handles both sync directions for it.
 * companyVRLegendSyncFromServer rebuilds the local row from a server message made of a version
 * envelope and the object's fields. toJsonObject builds the same two-part shape from a local row
 * for sending. The keys the receive path reads from the object part are CompanyVrLegendID,
 * RevisionID, CompanyID, LegendData and Deleted, which are the keys toJsonObject writes. This
 * envelope carries no change stamps, and revisionID is the only version-like field.
 */
using System;
using SQLite;
using System.Net.Http;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using System.Json;

namespace BelroVan
{
    public class CompanyVRLegendDB
    {
        [PrimaryKey]
        public string companyVrLegendID { get; set; }
        public long revisionID { get; set; }
        public string companyID { get; set; }
        public string legendData { get; set; }
        public bool deleted { get; set; }

        /// <summary>
        /// A new legend gets a fresh GUID key, revision 0, the empty-GUID string as company and
        /// empty legend text, so no column starts null.
        /// </summary>
        public CompanyVRLegendDB()
        {
            companyVrLegendID = Guid.NewGuid().ToString();
            revisionID = 0;
            Guid companyID = Guid.Empty;
            this.companyID = companyID.ToString();
            legendData = "";
            deleted = false;
        }

    }

    public static class CompanyVRLegendDB_Sync
    {
        public static void companyVRLegendSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            // Any missing key, bad cast or database error is caught and only logged. If the
            // failure comes after the delete, the object is left absent locally.
            try
            {
                // The connection comes from Global.navigationState, so this depends on a user
                // database already being set there.
                DatabaseWrapper db = Global.navigationState.userDatabase.getCon();

				// The key is read first so the old row can be removed before anything else is
				// parsed. An update is therefore a delete followed by a fresh insert.
				String objectID = (String)versionedObject["CompanyVrLegendID"];

				//delete everything we might already have in the local database
				db.Query<CompanyVRLegendDB>("delete from CompanyVRLegendDB where companyVrLegendID=?", objectID);

				//if it's a delete, drop everything
				if ((Boolean)version["Deleted"] == true)
				{
					// Deletion travels in the envelope's Deleted flag. Returning after the
					// unconditional delete is how a server-side removal clears the local copy.
					return;
				}

                //Create a new CompanyVRLegendDB object based on the JSON
                CompanyVRLegendDB item = new CompanyVRLegendDB
                {
					companyVrLegendID = (String)versionedObject["CompanyVrLegendID"],
					revisionID = (long)versionedObject["RevisionID"],
					companyID = (String)versionedObject["CompanyID"],
					legendData = (String)versionedObject["LegendData"],
					deleted = (Boolean)versionedObject["Deleted"],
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
        /// The delete argument goes into the envelope's Deleted. The row's own deleted field is
        /// copied separately into VersionedObject, and the row itself is not changed.
        /// </summary>
        public static JObject toJsonObject(this CompanyVRLegendDB companyLegendDB, Boolean delete)
        {
            //The outer version object
            JObject version = new JObject();

            //static values
            version.Add("ObjectType", "companyvrlegend");
            // ObjectVersion 1 tells the receiver which field set VersionedObject holds.
            version.Add("ObjectVersion", 1);

            // The sender identity is read from the current client device user, so that record must
            // be loaded before this is called.
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");

            version.Add("Deleted", delete);

            //Now do the contents of the objext
            JObject versionedObject = new JObject();
            versionedObject.Add("CompanyVrLegendID", companyLegendDB.companyVrLegendID ?? "");
			versionedObject.Add("RevisionID", companyLegendDB.revisionID);
            versionedObject.Add("CompanyID", companyLegendDB.companyID ?? "");
            versionedObject.Add("LegendData", companyLegendDB.legendData);
            versionedObject.Add("Deleted", companyLegendDB.deleted);

            //finally, add them both as its own object

            JObject ijk = new JObject();
            ijk.Add("Version", version);
            ijk.Add("VersionedObject", versionedObject);

            return ijk;
        }

    }
}
