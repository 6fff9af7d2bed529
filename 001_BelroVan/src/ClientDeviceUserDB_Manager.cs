/*
 * Extension methods that read and change the device user's row in the global SQLite database, plus
 * lookups of that user's contact and farms. Most setters follow one pattern: re-query the row by
 * clientdeviceuserid, change one field on the fetched copy, Update that copy, then mirror the
 * field onto the caller's object, so nothing changes when no row matches. The two sync-time
 * readers parse the stored strings as integers. getClientDeviceUserDB returns an existing row or
 * falls through to createClientDeviceUserDB, which inserts the row, creates its folders and builds
 * its user database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Microsoft.Extensions.Logging ;

namespace BelroVan
{
    public static class ClientDeviceUserDB_Manager
    {
        /// <summary>
        /// haveregistered is stored as an integer, 1 for true and 0 for false. HaveDeviceRegistered
        /// reads it back as true only when it equals 1.
        /// </summary>
        public static void setDeviceRegistered(this ClientDeviceUserDB clientDeviceUserDb, GlobalDatabase globalDatabase, bool registered)
        {
            int registeredint = registered ? 1 : 0;
            var con = globalDatabase.getGlobalConnection();

            var results = con.Query<ClientDeviceUserDB>("select * from ClientDeviceUserDB WHERE clientdeviceuserid=?", clientDeviceUserDb.clientdeviceuserid);

            if (results.Count > 0)
            {
                var resultObject = results[0];
                resultObject.haveregistered = registeredint;
                // Only the first matching row is updated. The fetched row is what gets written, so
                // other unsaved changes on the caller's object are not persisted; only this field
                // is copied back.
                con.Update(resultObject);
                clientDeviceUserDb.haveregistered = resultObject.haveregistered;
            }
        }

        /// <summary>
        /// Same re-query, update and mirror pattern as setDeviceRegistered, applied to userid.
        /// </summary>
        public static void setUserID(this ClientDeviceUserDB clientDeviceUserDb, GlobalDatabase globalDatabase, Guid userID)
        {

            var con = globalDatabase.getGlobalConnection();

            var results = con.Query<ClientDeviceUserDB>("select * from ClientDeviceUserDB WHERE clientdeviceuserid=?", clientDeviceUserDb.clientdeviceuserid);

            if (results.Count > 0)
            {
                var resultObject = results[0];
                resultObject.userid = userID;

                con.Update(resultObject);
                clientDeviceUserDb.userid = resultObject.userid;
            }
        }

        public static void setContactID(this ClientDeviceUserDB clientDeviceUserDb, GlobalDatabase globalDatabase, Guid contactID)
        {
            var con = globalDatabase.getGlobalConnection();

            var results = con.Query<ClientDeviceUserDB>("select * from ClientDeviceUserDB WHERE clientdeviceuserid=?", clientDeviceUserDb.clientdeviceuserid);

            if (results.Count > 0)
            {
                var resultObject = results[0];
                resultObject.contactid = contactID;
                con.Update(resultObject);
                clientDeviceUserDb.contactid = resultObject.contactid;
            }

        }

        /// <summary>
        /// Looks the contact up in the user database, not the global one, by contactid as a string.
        /// Zero matches and duplicate matches both yield null.
        /// </summary>
        public static ContactDB ContactDB(this ClientDeviceUserDB clientDeviceUserDb, UserDatabase userDatabase)
        {
            var results = userDatabase.getCon().Query<ContactDB>("select * from ContactDB where contactID=?", clientDeviceUserDb.contactid.ToString());

            if (results.Count == 1)
            {
                return results[0];
            }
            else
            {
                return null;
            }

        }

        public static List<GlobalFarmDB> GlobalFarms(this ClientDeviceUserDB clientDeviceUserDb, GlobalDatabase globalDatabase)
        {
            List<GlobalFarmDB> results = new List<GlobalFarmDB>();
            // Farms are matched on GlobalUserID equal to this user's clientdeviceuserid and sorted
            // by farmName. The query result replaces the initial empty list.
            results = globalDatabase.getGlobalConnection().Query<GlobalFarmDB>("select * from GlobalFarmDB where GlobalUserID=? order by farmName", clientDeviceUserDb.clientdeviceuserid.ToString());

            // A null result becomes an empty list, so callers can iterate without a null check.
            if (results == null)
            {
                results = new List<GlobalFarmDB>();
            }
            return results;
        }

        /// <summary>
        /// For GeneralInformation or Agronomic, returns the stored string as is, which may be null
        /// or non-numeric. Any other type gives the lower of the two parsed times. With no row it
        /// returns "0".
        /// </summary>
        public static string getLastSyncTime(this ClientDeviceUserDB clientDeviceUserDb, GlobalDatabase globalDatabase, RenraTec.Sync.ChangesType changesType)
        {

            var con = globalDatabase.getGlobalConnection();
            var results = con.Query<ClientDeviceUserDB>("select * from ClientDeviceUserDB where clientdeviceuserid=?", clientDeviceUserDb.clientdeviceuserid);

            foreach (ClientDeviceUserDB user in results)
            {

                switch (changesType)
                {
                    case RenraTec.Sync.ChangesType.GeneralInformation:
                        return user.lastsynctimegeneralinformation;

                    case RenraTec.Sync.ChangesType.Agronomic:
                        return user.lastsynctime;

                    default:
                        {

                           // return the lowest of the two time stamps..
                           

                            int result = 0;
                            int resultGeneralInformation = 0;
                            // A value that fails to parse leaves 0, which then wins the minimum.
                            // "1500" and "abc" give "0", while "1500" and "1200" give "1200".
                            int.TryParse(user.lastsynctime, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out result);
                            int.TryParse(user.lastsynctimegeneralinformation, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out resultGeneralInformation);

                            int returnValue = result;
                            if (resultGeneralInformation < returnValue)
                                returnValue = resultGeneralInformation;

                            return returnValue.ToString(System.Globalization.CultureInfo.InvariantCulture);

                        }
                }
            }
            return "0";
        }


        /// <summary>
        /// Returns the higher of the two stored sync times as an invariant-culture integer string,
        /// or "0" when no row matches.
        /// </summary>
        public static string getMaxLastSyncTime(this ClientDeviceUserDB clientDeviceUserDb, GlobalDatabase globalDatabase)
        {
            var con = globalDatabase.getGlobalConnection();

            var results = con.Query<ClientDeviceUserDB>("select * from ClientDeviceUserDB where clientdeviceuserid=?", clientDeviceUserDb.clientdeviceuserid);

            foreach (ClientDeviceUserDB user in results)
            {
                        //  return the highest of the two time stamps..

                        int result = 0;
                        int resultGeneralInformation = 0;
                        // Unparseable values count as 0, so "1500" and "abc" give "1500".
                        int.TryParse(user.lastsynctime, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out result);
                        int.TryParse(user.lastsynctimegeneralinformation, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out resultGeneralInformation);

                        int returnValue = result;
                        if (resultGeneralInformation > returnValue)
                            returnValue = resultGeneralInformation;

                        return returnValue.ToString(System.Globalization.CultureInfo.InvariantCulture);

            }
            return "0";
        }


        /// <summary>
        /// Uses the same pattern and only ever stores 1.
        /// </summary>
        public static void setAcceptLicense(this ClientDeviceUserDB clientDeviceUserDb, GlobalDatabase globalDatabase)
        {
            var con = globalDatabase.getGlobalConnection();

            var results = con.Query<ClientDeviceUserDB>("select * from ClientDeviceUserDB WHERE clientdeviceuserid=?", clientDeviceUserDb.clientdeviceuserid);

            if (results.Count > 0)
            {
                var resultObject = results[0];
                resultObject.acceptlicense = 1;
                con.Update(resultObject);
                clientDeviceUserDb.acceptlicense =resultObject.acceptlicense;
            }
        }

        /// <summary>
        /// Returns the first existing row for the user name, narrowed by contactid when one is
        /// given. Password and server address are not compared against the row; they are used only
        /// if a new row has to be created.
        /// </summary>
        public static ClientDeviceUserDB getClientDeviceUserDB(GlobalDatabase globalDatabase, string userName, string password, string ServerAddress, bool CopyDefaultUserDB, Guid contactID )
        {
            var con = globalDatabase.getGlobalConnection();
            // With a non-empty contactID, a row with the same name but another contact does not
            // match, so a new row is created for that pairing.
            if (contactID != Guid.Empty)
            {
                var results = con.Query<ClientDeviceUserDB>("select * from ClientDeviceUserDB where username=? and contactid=?", userName, contactID);

                if (results.Count > 0)
                {
                    return results[0];
                }
               
            }
            else
            {
                var results = con.Query<ClientDeviceUserDB>("select * from ClientDeviceUserDB where username=?", userName);
                if (results.Count > 0)
                {
                    return results[0];
                }
            }

            return ClientDeviceUserDB_Manager.createClientDeviceUserDB(globalDatabase, userName, password, ServerAddress, CopyDefaultUserDB, contactID);
            
        }

        /// <summary>
        /// Inserts a new row and prepares its storage: a folder named by clientdeviceuserid under
        /// Global.dataDirectory with a Files subfolder and an empty .nomedia file, then a
        /// UserDatabase built from the row. Exceptions are logged and swallowed.
        /// </summary>
        public static ClientDeviceUserDB createClientDeviceUserDB(GlobalDatabase globalDatabase, string userName, string password, string serverAddress, bool CopyDefaultUserDB, Guid contactID)
        {
            ClientDeviceUserDB newClientDeviceUserDb = null;

            try
            {

                // Only the SHA-256 hex digest of the password is stored.
                string hashedPassword = PasswordHelper.sha256hash(password);

                var con = globalDatabase.getGlobalConnection();

                var newDB = new ClientDeviceUserDB();
                newDB.username = userName;
                newDB.password = hashedPassword;
                newDB.servername = serverAddress;
                newDB.contactid = contactID;
                newDB.relative_filestoragefolder = "Files";
                // Both database paths use the id the new object holds before Insert, the same id
                // used for the folder name below.
                newDB.relative_filesyncdbpath = newDB.clientdeviceuserid.ToString();
                newDB.relative_userdbpath = newDB.clientdeviceuserid.ToString();

                con.Insert(newDB);

                // Assigned right after Insert, so a failure in the folder or database steps still
                // returns the inserted row. A failure at or before Insert returns null.
                newClientDeviceUserDb = newDB;

                string ClientDeviceUserDBDirectory = Path.Combine(Global.dataDirectory, newDB.clientdeviceuserid.ToString());
                Directory.CreateDirectory(ClientDeviceUserDBDirectory);

                string FilesDirectory = Path.Combine(ClientDeviceUserDBDirectory, "Files");
                Directory.CreateDirectory(FilesDirectory);

                string nomediapath = Path.Combine(FilesDirectory, ".nomedia");
                // Creates the empty marker file once and leaves an existing one untouched.
                if (!File.Exists(nomediapath))
                {
                    File.Create(nomediapath).Dispose();
                }

                UserDatabase userDatabase = new UserDatabase(newDB,Global.navigationState, Global.dataDirectory);

                userDatabase.createDatabase(CopyDefaultUserDB, newDB);
            }
            catch (Exception ex)
            {
                Global.Logger?.LogError (ex.ToString());
            }

            return newClientDeviceUserDb;

        }

        /// <summary>
        /// All writes both timestamps, Agronomic writes only lastsynctime, and GeneralInformation
        /// writes only lastsynctimegeneralinformation. The caller's object is updated alongside the
        /// row. Errors are logged and not rethrown.
        /// </summary>
        public static void setLastSyncTime(this ClientDeviceUserDB clientDeviceUserDB, GlobalDatabase globalDatabase, string lastSyncTime, RenraTec.Sync.ChangesType changesType)
        {
            try
            {

                var con = globalDatabase.getGlobalConnection();

                var results = con.Query<ClientDeviceUserDB>("select * from ClientDeviceUserDB where clientdeviceuserid=?", clientDeviceUserDB.clientdeviceuserid);

                if (results.Count > 0)
                {
                    var resultObject = results[0];
                    if (changesType == RenraTec.Sync.ChangesType.All || changesType == RenraTec.Sync.ChangesType.Agronomic)
                    {
                        resultObject.lastsynctime = lastSyncTime;
                        clientDeviceUserDB.lastsynctime = resultObject.lastsynctime;
                    }

                    if (changesType == RenraTec.Sync.ChangesType.All || changesType == RenraTec.Sync.ChangesType.GeneralInformation)
                    {
                        resultObject.lastsynctimegeneralinformation = lastSyncTime;
                        clientDeviceUserDB.lastsynctimegeneralinformation = resultObject.lastsynctimegeneralinformation;
                    }


                    // Runs even for a changes type that matched neither branch, writing the row
                    // back unchanged.
                    con.Update(resultObject);
                }
            }
            catch (Exception ex)
            {
                // An SQLiteException is logged twice: first its message, then the full exception
                // text below.
                if (ex is SQLite.SQLiteException)
                {
                    SQLite.SQLiteException sqlException = ex as SQLite.SQLiteException;
                    Global.Logger?.LogError("Error in ClientDeviceUserDB:SetLastSyncTime SQLiteException: " + sqlException.Message);
                }

                Global.Logger?.LogError("Error in ClientDeviceUserDB:SetLastSyncTime: " + ex.ToString());
            }

        }

        /// <summary>
        /// Reads the stored flag and also refreshes the caller's haveregistered. With no row it
        /// returns false and leaves the caller's object as is.
        /// </summary>
        public static bool HaveDeviceRegistered(this ClientDeviceUserDB clientDeviceUserDB, GlobalDatabase globalDatabase)
        {
            bool returnValue = false;

            var results = globalDatabase.getGlobalConnection().Query<ClientDeviceUserDB>("select * from ClientDeviceUserDB where clientdeviceuserid=?", clientDeviceUserDB.clientdeviceuserid);

            if (results.Count > 0)
            {
                var result = results[0];
                returnValue = (result.haveregistered == 1);
                clientDeviceUserDB.haveregistered = result.haveregistered;
            }

            return returnValue;
        }

        public static void setDefaultNewJobsToComplete(this ClientDeviceUserDB clientDeviceUserDB, GlobalDatabase globalDatabase, bool complete)
        {
            var con = globalDatabase.getGlobalConnection();
            int intValue = complete ? 1 : 0;

            // Issues the UPDATE directly through Query instead of re-reading the row; the returned
            // list is not used.
            var results = con.Query<ClientDeviceUserDB>("update ClientDeviceUserDB set defaultnewjobstocomplete=? where clientdeviceuserid=?", intValue, clientDeviceUserDB.clientdeviceuserid);

            // The caller's object changes even when no row matched the id.
            clientDeviceUserDB.defaultnewjobstocomplete = (complete ? 1 : 0);

        }

        public static void setAutomaticFileDownload(this ClientDeviceUserDB clientDeviceUserDB, GlobalDatabase globalDatabase, bool autoDownload)
        {
            var con = globalDatabase.getGlobalConnection();
            int intValue = autoDownload ? 1 : 0;

            // Same direct UPDATE approach as setDefaultNewJobsToComplete, storing 1 or 0.
            var results = con.Query<UserDB>("update ClientDeviceUserDB set automaticfiledownload=? where clientdeviceuserid=?", intValue, clientDeviceUserDB.clientdeviceuserid);

            clientDeviceUserDB.automaticfiledownload = (autoDownload ? 1 : 0);

        }
    }
}
