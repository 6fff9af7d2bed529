/*
 * Manages the app-wide SQLite database that holds login defaults, device users and farm rows, and
 * migrates it step by step to schema version 7. A single connection is created lazily and kept in
 * Global.dbGlobal, and every method here reads and writes through it. init is the entry point: it
 * creates the tables on a fresh install, seeds the one GlobalInfoDB row, and runs updateTables
 * only when asked. updateTables walks the stored version forward one step at a time. It then
 * refreshes each device user's file paths, user database and file-sync database.
 */
using System;
using System.Threading.Tasks;
using System.IO;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Extensions.Logging;

using Xamarin.Forms;

using SQLite;

namespace BelroVan
{
    public class GlobalDatabase
    {
        /// <summary>
        /// Opening the connection here means Global.dbGlobal is already set before any other method
        /// on this instance runs.
        /// </summary>
        public GlobalDatabase()
        {
            getGlobalConnection();
        }
        /// <summary>
        /// Creates the connection only on first use and reuses the static one after that, so all
        /// instances share one handle. The second constructor argument is sqlite-net's
        /// storeDateTimeAsTicks flag.
        /// </summary>
        public SQLiteConnection getGlobalConnection()
        {
            if (Global.dbGlobal == null)
            {
                string dbName = "db23_Global.db";
                // The file name must stay the same as the one DBPath builds, or the two would
                // point at different databases.
                Global.dbGlobal = new SQLiteConnection(Path.Combine(Global.dataDirectory, dbName), true);
            }
            return Global.dbGlobal;
        }

        /// <summary>
        /// The work runs synchronously and an already completed task is returned, so awaiting it
        /// adds no concurrency.
        /// </summary>
        public Task init(bool UpdateDatabases)
        {

            createGlobalTables();
            // The previous-user, previous-password and server-address getters and setters read row
            // 0 of GlobalInfoDB, so this seeding keeps that row present.
            if (!hasGlobalInfo())
            {
                createGlobalInfo();
            }
            // On a fresh install createGlobalTables has just stamped version 7, so updateTables
            // skips every version step and only runs its per-user pass.
            if (UpdateDatabases)
            {
                updateTables();
            }

            // Runs last, after table creation, seeding and any migration have finished.
            DatabaseWrapper_Controller.CloseAllConnections();
            return Task.CompletedTask;

        }
        /// <summary>
        /// Only the presence of GlobalInfoDB is checked: if it exists, none of these tables is
        /// created, and existing databases get later tables through updateTables instead.
        /// </summary>
        private void createGlobalTables()
        {
            SQLite.SQLiteConnection globalCon = getGlobalConnection();
            if (!SQLiteHelper.TableExists(globalCon, "GlobalInfoDB"))
            {
                SQLiteHelper.CreateTableWithLogging<GlobalInfoDB>(globalCon);
                SQLiteHelper.CreateTableWithLogging<GlobalUserDB>(globalCon);
                SQLiteHelper.CreateTableWithLogging<GlobalFarmDB>(globalCon);
                SQLiteHelper.CreateTableWithLogging<ClientDeviceUserDB>(globalCon);
                // A new database is stamped with the current version 7 because its tables are
                // created already in their latest form.
                createGlobalDatabaseVersionTable(globalCon, 7);

            }

        }
        /// <summary>
        /// Returns false and logs instead of throwing when the table creation or the insert fails.
        /// The version row gets a fresh GUID key.
        /// </summary>
        private bool createGlobalDatabaseVersionTable(SQLiteConnection conn, long version)
        {
            bool tableCreated = false;
            try
            {

                SQLiteHelper.CreateTableWithLogging<GlobalDatabaseVersionDB>(conn);
                Console.WriteLine("Creating Table GlobalDatabaseVersionDB for version=" + version.ToString());
                var globalDatabaseVersionDB = new GlobalDatabaseVersionDB();
                globalDatabaseVersionDB.globalDatabaseVersionID = Guid.NewGuid().ToString();
                globalDatabaseVersionDB.databaseVersion = version;

                int InsertSuccessful = conn.Insert(globalDatabaseVersionDB);
                tableCreated = true;
            }
            catch (Exception e)
            {
                Global.Logger?.LogError("DBGlobal->createGlobalDatabaseVersionTable " + e.ToString());
                tableCreated = false;
            }
            return tableCreated;
        }
        /// <summary>
        /// Reads every GlobalInfoDB row just to test whether the table is empty; true means at
        /// least one row exists.
        /// </summary>
        private bool hasGlobalInfo()
        {
            var getGlobalInfoCount = getGlobalConnection().Query<GlobalInfoDB>("select * from GlobalInfoDB");
            if (getGlobalInfoCount.Count > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Inserts one settings row with empty previous user and password and the default server.
        /// It does not check for an existing row, so calling it twice leaves two rows, and the
        /// getters read only the first.
        /// </summary>
        public void createGlobalInfo()
        {
            var conn = getGlobalConnection();
            var globalInfo = new GlobalInfoDB();
            globalInfo.globalInfoID = Guid.NewGuid().ToString();
            globalInfo.previousUserName = "";
            globalInfo.previousPassword = "";
            globalInfo.serverAddress = "new.fieldsync.example";                // default app server
            int InsertSuccessful = conn.Insert(globalInfo);
        }
        /// <summary>
        /// Returns the empty string when the table has no rows, and likewise for getPreviousUser
        /// and getPreviousPassword.
        /// </summary>
        public string getServerAddress()
        {
            List<GlobalInfoDB> globalInfoDBList = getGlobalConnection().Query<GlobalInfoDB>("select * from GlobalInfoDB");
            if (globalInfoDBList.Count >= 1)
            {
                return globalInfoDBList[0].serverAddress;
            }
            return "";
        }
        public string getPreviousUser()
        {
            List<GlobalInfoDB> globalInfoDBList = getGlobalConnection().Query<GlobalInfoDB>("select * from GlobalInfoDB");
            if (globalInfoDBList.Count >= 1)
            {
                return globalInfoDBList[0].previousUserName;
            }
            return "";
        }
        public void setPreviousUser(string userName)
        {
            var conn = getGlobalConnection();
            List<GlobalInfoDB> globalInfoDBList = conn.Query<GlobalInfoDB>("select * from GlobalInfoDB");
            // Unlike the getters, this indexes row 0 without a count check, so it relies on init
            // having created the row.
            globalInfoDBList[0].previousUserName = userName;
            conn.Update(globalInfoDBList[0]);
        }
        public string getPreviousPassword()
        {
            List<GlobalInfoDB> globalInfoDBList = getGlobalConnection().Query<GlobalInfoDB>("select * from GlobalInfoDB");
            if (globalInfoDBList.Count >= 1)
            {
                return globalInfoDBList[0].previousPassword;
            }
            return "";
        }
        /// <summary>
        /// Looks up the stored password in ClientDeviceUserDB for the remembered user instead of in
        /// GlobalInfoDB. After the version 5 to 6 step that column holds a SHA-256 hash, not the
        /// typed password. It returns "" when there is no previous user or no matching row.
        /// </summary>
        public string getPreviousPassword2()
        {
            var prevUser = getPreviousUser();
            if (prevUser != "")
            {
                var dbClientDeviceUserList = getGlobalConnection().Query<ClientDeviceUserDB>("select * from ClientDeviceUserDB where username=?", prevUser);
                if (dbClientDeviceUserList.Count >= 1)
                {
                    return dbClientDeviceUserList[0].password;
                }
                return "";
            }
            return "";
        }
        /// <summary>
        /// Indexes row 0 directly, so it also needs the seeded GlobalInfoDB row.
        /// </summary>
        public void setPreviousPassword(string password)
        {
            var conn = getGlobalConnection();
            List<GlobalInfoDB> globalInfoDBList = conn.Query<GlobalInfoDB>("select * from GlobalInfoDB");
            globalInfoDBList[0].previousPassword = password;
            conn.Update(globalInfoDBList[0]);
        }

        /// <summary>
        /// True when some row matches both username and the stored password value exactly. Since
        /// migration stores hashes, the caller must pass the value in the same hashed form.
        /// </summary>
        public bool CheckClientDeviceUserPassword(string userName, string passwordHash)
        {
            var getClientDeviceUserCount = getGlobalConnection().Query<ClientDeviceUserDB>("select * from ClientDeviceUserDB where username=? and password=?", userName, passwordHash);
            if (getClientDeviceUserCount.Count > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Matching is by exact username equality in SQL. Any number of matching rows counts as
        /// true.
        /// </summary>
        public bool ClientDeviceUserExistsWithThisUserName(string userName)
        {
            var getClientDeviceUserCount = getGlobalConnection().Query<ClientDeviceUserDB>("select * from ClientDeviceUserDB where username=?", userName);
            if (getClientDeviceUserCount.Count > 0)
            {
                return true;
            }
            return false;
        }

        [Obsolete("Getting Rid of GlobalUserDB.  It's only around for the purpose of updating the database to the new format using ClientDeviceUserDB")]
        public List<GlobalUserDB> getAllGlobalUsers()
        {
            return getGlobalConnection().Query<GlobalUserDB>("select * from GlobalUserDB");
        }
        public List<ClientDeviceUserDB> GetAllClientDeviceUserDBs()
        {
            return getGlobalConnection().Query<ClientDeviceUserDB>("select * from ClientDeviceUserDB");
        }

        /// <summary>
        /// Inserts each farm as a new row with no duplicate check, so passing a farm already stored
        /// adds it again or fails on its key.
        /// </summary>
        public void insertGlobalFarms(List<GlobalFarmDB> globalFarmList)
        {
            var conn = getGlobalConnection();
            foreach (GlobalFarmDB farm in globalFarmList)
            {
                int InsertSuccessful = conn.Insert(farm);
            }
        }
        public List<GlobalFarmDB> getGlobalFarms()
        {
            return getGlobalConnection().Query<GlobalFarmDB>("select * from GlobalFarmDB");
        }

        /// <summary>
        /// Steps are chained ifs on the same version object, so a database at version 2 runs steps
        /// 2→3, 3→4 and so on through 6→7 in one call. Each step saves the new version number
        /// before the next one is tested.
        /// </summary>
        private void updateTables()
        {
            Global.Logger?.LogError("Attempting to update Database");
            var globalconn = getGlobalConnection();
            // A missing version table means a version 0 database. The table is created at version
            // 1, and farms get their owner user id filled in.
            if (!SQLiteHelper.TableExists(globalconn, "GlobalDatabaseVersionDB"))
            {
                createGlobalDatabaseVersionTable(globalconn, 1);
                // update to version 1

                //  For updating ver0 to ver1, since we now have multiple farms, with a possible different userdatabase for each farm.  We need to add a column with the owning user 
                var globalUsers = getAllGlobalUsers();
                if (globalUsers != null)
                {
                    // Ownership is assigned only when exactly one global user exists. With zero or
                    // several users the farms are left unchanged.
                    if (globalUsers.Count == 1)
                    {
                        var globalUserID = globalUsers[0].GlobalUserID;
                        var allGlobalFarms = getGlobalFarms();
                        foreach (GlobalFarmDB row in allGlobalFarms)
                        {
                            if (row.GlobalUserID == null)
                            {
                                row.GlobalUserID = globalUserID;
                                globalconn.Update(row);
                            }
                        }

                    }
                }

            }
            // GetGlobalDatabaseVersion returns null when the version table has no row.
            var globalDatabaseVersionDB = GetGlobalDatabaseVersion(globalconn);

            if (globalDatabaseVersionDB.databaseVersion == 1)
            {
                //  Add new column to GlobalFarmDB
                globalconn.Execute("ALTER TABLE GlobalFarmDB ADD COLUMN FarmID TEXT");
                // Runs the UPDATE through Query and ignores the result, copying each row's
                // GlobalFarmID into the new FarmID column.
                globalconn.Query<GlobalFarmDB>("UPDATE GlobalFarmDB SET FarmID = GlobalFarmID");
                globalDatabaseVersionDB.databaseVersion = 2;
                globalconn.Update(globalDatabaseVersionDB);
            }
            // Unlike the version 1 step, this overwrites GlobalUserID on every farm, not just
            // empty ones. It still applies only with exactly one global user.
            if (globalDatabaseVersionDB.databaseVersion == 2)
            {
                // Clean up the mess from before where we weren't inserting the GlobalUserID into GlobalFarmDB

                var globalUsers = getAllGlobalUsers();
                if (globalUsers != null)
                {
                    if (globalUsers.Count == 1)
                    {
                        var globalUserID = globalUsers[0].GlobalUserID;
                        var allGlobalFarms = getGlobalFarms();
                        foreach (GlobalFarmDB row in allGlobalFarms)
                        {
                            row.GlobalUserID = globalUserID;
                            globalconn.Update(row);
                        }

                    }
                }


                globalDatabaseVersionDB.databaseVersion = 3;
                globalconn.Update(globalDatabaseVersionDB);
            }
            if (globalDatabaseVersionDB.databaseVersion == 3)
            {
                //  Add new column to GlobalUserDB
                globalconn.Execute("ALTER TABLE GlobalUserDB ADD COLUMN standalone integer");
                // Sets the new standalone column to 0 for every existing user row.
                globalconn.Query<GlobalFarmDB>("UPDATE GlobalUserDB SET standalone = 0");

                globalDatabaseVersionDB.databaseVersion = 4;
                globalconn.Update(globalDatabaseVersionDB);
            }
            // Copies every legacy GlobalUserDB row into a new ClientDeviceUserDB row and enriches
            // it from that user's own database.
            if (globalDatabaseVersionDB.databaseVersion == 4)
            {
                //  Create ClientDeviceUserDB and fill it from GlobalUserDB and each user's database
                SQLiteHelper.CreateTableWithLogging<ClientDeviceUserDB>(globalconn);

                foreach (GlobalUserDB row in getAllGlobalUsers())
                {
                    ClientDeviceUserDB newClientDeviceUserDB = new ClientDeviceUserDB();
                    // The new row keeps the legacy user's id, parsed as a GUID, as its own key.
                    newClientDeviceUserDB.clientdeviceuserid = new Guid(row.GlobalUserID);
                    newClientDeviceUserDB.username = row.userName;
                    newClientDeviceUserDB.password = row.password;
                    newClientDeviceUserDB.acceptlicense = row.acceptLicense;

                    // Any failure while opening or reading the user's database is logged. The row
                    // is still inserted below with only the fields filled in so far.
                    try
                    {
                        UserDatabase tempUserDatabase = new UserDatabase(row.userName, Global.navigationState, Global.dataDirectory);
                        var tempCon = tempUserDatabase.getCon();
                        var tempDeviceList = tempCon.Query<DeviceDB>("select * from DeviceDB");

                        if (tempDeviceList.Count > 0)
                        {
                            DeviceDB tempDevice = tempDeviceList[0];

                            // Only the first DeviceDB row and the first UserDB row of each user
                            // database are used.
                            newClientDeviceUserDB.clientdeviceid = new Guid(tempDevice.deviceID);
                            newClientDeviceUserDB.haveregistered = tempDevice.haveRegister;
                            newClientDeviceUserDB.lastsynctime = tempDevice.lastSyncTime;
                            newClientDeviceUserDB.lastsynctimegeneralinformation = tempDevice.lastSyncTimeGeneralInformation;
                        }

                        var tempUserList = tempCon.Query<UserDB>("select * from UserDB");

                        if (tempUserList.Count > 0)
                        {
                            UserDB tempUser = tempUserList[0];

                            newClientDeviceUserDB.userid = new Guid(tempUser.userID);

                            // We can index contact by contactID which is the id of the current user
                            var contactID = UserDB_Manager.ContactDB(tempUser);
                            if (contactID != null)
                            {
                                newClientDeviceUserDB.contactid = new Guid(contactID.contactID);
                            }

                            newClientDeviceUserDB.servername = tempUser.serverAddress;
                            newClientDeviceUserDB.defaultnewjobstocomplete = tempUser.defaultNewJobsToComplete;
                            newClientDeviceUserDB.automaticfiledownload = tempUser.automaticFileDownload;
                            newClientDeviceUserDB.firebaseToken = tempUser.firebaseToken;
                        }

                    }
                    catch (Exception e)
                    {
                        Global.Logger?.LogError("DBGlobal->Update to Version 5 " + e.ToString());
                    }
                    // Runs after the try/catch, so a row is inserted for every legacy user, even
                    // when reading that user's database failed.
                    int InsertSuccessful = globalconn.Insert(newClientDeviceUserDB);
                }

                globalDatabaseVersionDB.databaseVersion = 5;
                globalconn.Update(globalDatabaseVersionDB);
            }

            if (globalDatabaseVersionDB.databaseVersion == 5)
            {
                // Password handling has been totally revised.   0 is the original - in the Global database and unhashed,
                //  1 is the previous implementation where it was unhashed but in the local database
                //  2 (this implemenation) is ashed in the Global Database.  We use the same hashing alogorithm in MYSQL as we do in .NET but it doesn't do that by default.  
                //  2 we get rid of the PreviousPassword field in the GlobalInfoDB and rather than using GlobalUserDB (unused after version 4 we use ClientDeviceUserDB)

                string prevUser =         getPreviousUser();
                // The previous password is read from GlobalInfoDB here, before setPreviousPassword
                // clears it below.
                string prevPass =         getPreviousPassword();

                if (prevUser != "" && prevPass != "")
                {
                    var clientDeviceUserDBList = GetAllClientDeviceUserDBs();
                    if (clientDeviceUserDBList != null)
                    {
                        // Only the first device user whose username matches gets the hash. Nothing
                        // changes unless both the previous user and the previous password are
                        // non-empty.
                        var matchingItem = clientDeviceUserDBList.FirstOrDefault(t => t.username == prevUser);
                        if (matchingItem != null)
                        {
                            // For example, a remembered user "ann" with stored plain password "pw"
                            // ends up with sha256hash("pw") in her ClientDeviceUserDB row.
                            matchingItem.password = PasswordHelper.sha256hash(prevPass);
                            globalconn.Update(matchingItem);
                        }
                    }             
                    
                }

                // The plain password is cleared whether or not a matching device user was found.
                setPreviousPassword("");

                globalDatabaseVersionDB.databaseVersion = 6;
                globalconn.Update(globalDatabaseVersionDB);
            }

            // Each ALTER adds one path column whose DEFAULT '' fills existing rows.
            // UpdateFilePathsForClientDeviceUserDB treats that empty string as "not yet set".
            if (globalDatabaseVersionDB.databaseVersion == 6)
            {
                // For V6, if all the fields added have an empty string as their arguement then all existing records in the table will get ""

                globalconn.Execute("ALTER TABLE ClientDeviceUserDB ADD COLUMN relative_userdbpath TEXT DEFAULT ''");
                globalconn.Execute("ALTER TABLE ClientDeviceUserDB ADD COLUMN relative_targetuserdbpath TEXT DEFAULT ''");
                globalconn.Execute("ALTER TABLE ClientDeviceUserDB ADD COLUMN relative_filestoragefolder TEXT DEFAULT ''");
                globalconn.Execute("ALTER TABLE ClientDeviceUserDB ADD COLUMN relative_targetfilestoragefolder TEXT DEFAULT ''");
                globalconn.Execute("ALTER TABLE ClientDeviceUserDB ADD COLUMN relative_filesyncdbpath TEXT DEFAULT ''");
                globalconn.Execute("ALTER TABLE ClientDeviceUserDB ADD COLUMN relative_targetfilesyncdbpath TEXT DEFAULT ''");

                globalDatabaseVersionDB.databaseVersion = 7;
                globalconn.Update(globalDatabaseVersionDB);
            }


            // This pass runs on every call to updateTables, whatever the stored version was. It
            // fixes each user's file paths first, so the UserDatabase and FileSyncDatabase built
            // from the same row can use them.
            foreach (ClientDeviceUserDB clientDeviceUserDB in GetAllClientDeviceUserDBs())
            {
                UpdateFilePathsForClientDeviceUserDB(globalconn, clientDeviceUserDB);

                UserDatabase userDatabase = new UserDatabase(clientDeviceUserDB,Global.navigationState, Global.dataDirectory);
                userDatabase.updateTables();

                FileSyncDatabase fileSyncDatabase = new FileSyncDatabase(clientDeviceUserDB, Global.navigationState, Global.dataDirectory);
                // createDatabase is called before updateTables on each FileSyncDatabase.
                fileSyncDatabase.createDatabase();
                fileSyncDatabase.updateTables();

                //  Do a one time update if we haven't filled in the contact for the ClientDeviceUserDB
                if (clientDeviceUserDB.contactid == Guid.Empty)
                {
                    try
                    {
                        
                        // Looks up the contact whose userid matches this device user, for rows
                        // still holding Guid.Empty. Errors are logged and do not stop the loop.
                        var userDbUsers = userDatabase.getCon().Query<ContactDB>("select * from ContactDB WHERE userid=?", clientDeviceUserDB.userid.ToString());
                        if (userDbUsers.Count > 0)
                        {
                            var currentUser = userDbUsers[0];
                            Guid guidValue = new Guid(currentUser.contactID);
                            clientDeviceUserDB.contactid = guidValue;
                            globalconn.Update(clientDeviceUserDB);
                        }
                    }
                    catch (Exception ex)
                    {
                        BelroVan.Global.Logger.LogError(string.Format("GlobalDatabse --> Update Tables error updating contactid {0}", ex));
                    }
                }


            }




        }
        /// <summary>
        /// Fills empty relative path fields for one device user and saves the row only if something
        /// changed, so rows that already have paths cost no write. Any exception is logged and the
        /// row is left as it was.
        /// </summary>
        private void UpdateFilePathsForClientDeviceUserDB(SQLiteConnection globalconn, ClientDeviceUserDB clientDeviceUserDB)
        {
            try
            {
                bool requireSave = false;
                // Only an empty or null path is recomputed; a path that is already set is never
                // overwritten.
                if (string.IsNullOrEmpty(clientDeviceUserDB.relative_filesyncdbpath))
                {
                    // We check for the case where there is no FileStorage folder either.   I think that's the basic unedited installation, which no one would have created?
                    //  And we don't support them anyway because we don't upgrade on Android where the unedited installation is located

                    string FilesyncDBName = "db23_" + clientDeviceUserDB.username + "FileSync.db";

                    // If the legacy file (for user "ann", db23_annFileSync.db) exists directly in
                    // the data directory, the relative path stays "". Otherwise it becomes
                    // "<clientdeviceuserid>/FileSync".
                    bool FilesyncMovedOutOfDataDirectory = File.Exists(Path.Combine(Global.dataDirectory, FilesyncDBName));
                    if (FilesyncMovedOutOfDataDirectory)
                    {
                        clientDeviceUserDB.relative_filesyncdbpath = "";
                    }
                    else
                    {
                        clientDeviceUserDB.relative_filesyncdbpath = Path.Combine(clientDeviceUserDB.clientdeviceuserid.ToString(), "FileSync");
                    }
                    requireSave = true;
                }

                if (string.IsNullOrEmpty(clientDeviceUserDB.relative_userdbpath))
                {
                    // We check for the case where there is no FileStorage folder either.   I think that's the basic unedited installation, which no one would have created?
                    //  And we don't support them anyway because we don't upgrade on Android where the unedited installation is located
                    string UserFarmDBName = "db23_" + clientDeviceUserDB.username + "Farm.db";

                    // Same test for the farm database, such as db23_annFarm.db. It also picks the
                    // file-storage folder: "Files" at the data-directory root, or
                    // "<clientdeviceuserid>/Files" under the user's own folder.
                    bool UserFarmMovedOutOfDataDirectory = File.Exists(Path.Combine(Global.dataDirectory, UserFarmDBName));
                   
                    if (UserFarmMovedOutOfDataDirectory)
                    {
                        clientDeviceUserDB.relative_userdbpath = "";
                        clientDeviceUserDB.relative_filestoragefolder = "Files";
                    }
                    else
                    {
                        clientDeviceUserDB.relative_userdbpath = clientDeviceUserDB.clientdeviceuserid.ToString();
                        clientDeviceUserDB.relative_filestoragefolder = Path.Combine(clientDeviceUserDB.clientdeviceuserid.ToString(), "Files");
                    }

                    // Creating a folder on Android will make it show up in the directories accessible to the user
                    CreateDirectoriesIfNecessary(clientDeviceUserDB.relative_filestoragefolder);
                  
                    requireSave = true;
                }
                // A single Update covers both path groups, so the row is written at most once per
                // call.
                if (requireSave)
                {
                    globalconn.Update(clientDeviceUserDB);
                }          
               
            }
            catch (Exception ex)
            {
                BelroVan.Global.Logger.LogError(string.Format("GlobalDatabase --> UpdateSavedFilePathsForClientDeviceUserDB error updating file paths {0}", ex));
            }
        }

        /// <summary>
        /// Does nothing for an empty name and on every platform other than Android. The folder path
        /// is relative to Global.dataDirectory.
        /// </summary>
        private void CreateDirectoriesIfNecessary(string relativeFolderName)
        {
            if ( relativeFolderName.Length == 0 )
            {
                return;
            }

            if (Device.RuntimePlatform == "Android")
            {
                string folderPath = Path.Combine(Global.dataDirectory, relativeFolderName);
                // Directory.CreateDirectory succeeds without error when the folder already exists,
                // so repeated calls are harmless.
                Directory.CreateDirectory(folderPath);

                // A .nomedia file tells Android's media scanner to skip the folder's contents.
                string filePath =  Path.Combine(folderPath, ".nomedia");

                if ( !File.Exists(filePath) )
                {
                    // File.Create returns an open stream, so disposing it at once releases the
                    // handle and leaves an empty file.
                    File.Create(filePath).Dispose();
                }

            }
        }

            /// <summary>
            /// Returns the first row of the version table, or null when the table is empty.
            /// updateTables edits and saves that same object as it steps the version forward.
            /// </summary>
            private GlobalDatabaseVersionDB GetGlobalDatabaseVersion(SQLiteConnection conn)
        {
            if (Global.Flags.InDepthSQLiteDebug)
            {
                Console.WriteLine("DBGlobal, GetGlobalDatabaseVersion");
            }
            GlobalDatabaseVersionDB globalDatabaseVersionDB = null;
            var getGlobalDatabaseVersionCount = conn.Query<GlobalDatabaseVersionDB>("select * from GlobalDatabaseVersionDB");
            if (getGlobalDatabaseVersionCount.Count > 0)
            {
                globalDatabaseVersionDB = getGlobalDatabaseVersionCount[0];
            }
            return globalDatabaseVersionDB;
        }

        /// <summary>
        /// Builds the same path getGlobalConnection opens, without opening a connection.
        /// </summary>
        public string DBPath()
        {
            var dbName = "db23_Global.db";
            return Path.Combine(Global.dataDirectory, dbName);
        }
    }
}
