/*
 * Manages a per-user SQL database for file sync. It works out where the database file lives, keeps
 * one shared DatabaseWrapper in the NavigationState it is given, and builds or upgrades the
 * schema. createDatabase creates every table and index in one pass and stamps the schema as
 * version 21. updateTables moves an existing database forward one version at a time, from the
 * value in DatabaseVersionDB up to 21. Both first close and drop the shared connection, then
 * reopen it through getCon, so they act on the file that DBPath gives for this instance.
 */
using RenraTec.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Extensions.Logging;
using static BelroVan.Global;

namespace BelroVan
{
    public class FileSyncDatabase
    {
        /// <summary>
        /// User name used in the default file name; only DBName reads it.
        /// </summary>
        String _userName;
        /// <summary>
        /// Holder of the shared connection; every method here reads or replaces its filesyncdb
        /// field, so other users of the same NavigationState see the same connection.
        /// </summary>
        NavigationState _NavigationState;
        /// <summary>
        /// Relative folder under _dataDirectory; empty unless set by the ClientDeviceUserDB
        /// constructor, and its emptiness switches both the file name and the path layout.
        /// </summary>
        String _databasePath = "";
        String _dataDirectory = "";
        /// <summary>
        /// Leaves _databasePath empty, so the database gets a per-user file name placed directly in
        /// dataDirectory.
        /// </summary>
        public FileSyncDatabase(String userName, NavigationState navigationState, String dataDirectory)
        {
            _userName = userName;
            _NavigationState = navigationState;
            _dataDirectory = dataDirectory;
        }
        /// <summary>
        /// Takes the user name and the relative database folder from the device-user record; a
        /// non-empty relative_filesyncdbpath selects the fixed file name inside that subfolder.
        /// </summary>
        public FileSyncDatabase(ClientDeviceUserDB clientDeviceUser,NavigationState navigationState, String dataDirectory)
        {
            _userName = clientDeviceUser.username;
            _NavigationState = navigationState;
            _dataDirectory = dataDirectory;
            // Length is read later by DBName and DBPath, so a null relative_filesyncdbpath would
            // throw there rather than here.
            _databasePath = clientDeviceUser.relative_filesyncdbpath;
        }
        /// <summary>
        /// Builds the file name. For example, user "u1" with no relative path gives
        /// "db23_u1FileSync.db". With a relative path the name is always "db23_FileSync.db",
        /// because the folder already separates users.
        /// </summary>
        private String DBName()
        {
            if (_databasePath.Length == 0)
                return "db23_" + _userName + "FileSync.db";
            else
                return "db23_FileSync.db";
        }
        /// <summary>
        /// Full file path. With no relative path it is dataDirectory/db23_&lt;user&gt;FileSync.db.
        /// With relative path "p" it is dataDirectory/p/db23_FileSync.db.
        /// </summary>
        public String DBPath()
        {
            if (_databasePath.Length == 0)
                return System.IO.Path.Combine(_dataDirectory, DBName());
            else
                return System.IO.Path.Combine(_dataDirectory, _databasePath, DBName());
        }
        /// <summary>
        /// Lazily opens the shared connection at DBPath() on first use and returns the cached one
        /// after that. It never checks whether the cached connection points at this instance's
        /// path.
        /// </summary>
        public DatabaseWrapper getCon()
        {
            if (_NavigationState.filesyncdb == null)
                _NavigationState.filesyncdb = new DatabaseWrapper(this.DBPath());
            return _NavigationState.filesyncdb;
        }
        /// <summary>
        /// Always replaces the shared connection: it disposes any existing one, then opens a fresh
        /// one at DBPath(). Use it after the path-relevant state has changed.
        /// </summary>
        public void setCon()
        {
            if (_NavigationState.filesyncdb != null)
                _NavigationState.filesyncdb.Dispose();
            _NavigationState.filesyncdb = new DatabaseWrapper(this.DBPath());
        }
        /// <summary>
        /// Public entry for first-time setup; it only delegates to createTables.
        /// </summary>
        public void createDatabase()
        {
            createTables();
        }
        private void createTables()
        {
            // Closing and nulling the cached connection forces getCon below to open this
            // instance's DBPath(), not whatever connection another instance left in the shared
            // state.
            if (_NavigationState.filesyncdb != null)
            {
                _NavigationState.filesyncdb.Close();
                _NavigationState.filesyncdb = null;
            }
            DatabaseWrapper conn = getCon();
            {
                // Presence of FileSyncCachedFileDB is the only test for an existing schema. If it
                // exists, nothing in this block runs: no tables, indexes or version changes.
                if (!conn.TableExists("FileSyncCachedFileDB"))
                {
                    conn.CreateTableWithLogging<FileSyncCachedFileDB>();
                    conn.CreateTableWithLogging<FileSyncCacheDirectoryDB>();
                    conn.CreateTableWithLogging<FileSyncCredentialCacheDB>();
                    conn.CreateTableWithLogging<FileSyncFileDB>();
                    conn.CreateTableWithLogging<FileSyncFileFilterDB>();
                    conn.CreateTableWithLogging<FileSyncFolderConstantDB>();
                    conn.CreateTableWithLogging<FileSyncRuleDB>();
                    conn.CreateTableWithLogging<FileSyncSettingDB>();
                    conn.CreateTableWithLogging<FileSyncTopicDB>();
                    conn.CreateTableWithLogging<FileSyncTopicHistoryDB>();
                    conn.CreateTableWithLogging<FileSyncSavedStatusDB>();
                    conn.CreateTableWithLogging<FileSyncMaintenanceFlagDB>();
                    conn.CreateTableWithLogging<FileSyncArchiveHistoryDB>();
                    // The exclusion table is created through its own manager rather than
                    // CreateTableWithLogging, which matches the V7 step in updateTables.
                    FileSyncTopicDirectoryExclusionDB_Manager.CreateTable(conn);
                    // These are the same indexes that the V14, V15 and V16 steps add. Creating
                    // them here lets a fresh database skip those steps. Plain CREATE INDEX fails
                    // if the index already exists, so it relies on the table guard above.
                    conn.Execute("CREATE INDEX filesynccachedfiles_sha1checksum_key ON FileSyncCachedFileDB (sha1Checksum);");
                    conn.Execute("CREATE INDEX filesyncfiles_filepath_key ON FileSyncFileDB (filePath);");
                    conn.Execute("CREATE INDEX filesyncfiles_folder_key ON FileSyncFileDB (folder);");
                    conn.Execute("CREATE INDEX filesyncfiles_parentfolder_key ON FileSyncFileDB (parentFolder);");
                    conn.Execute("CREATE INDEX filesyncfiles_filesynctopicid_key ON FileSyncFileDB (fileSyncTopicID);");
                    conn.Execute("CREATE INDEX filesyncfiles_filesynctopicandfilepath_key ON FileSyncFileDB (fileSyncTopicID,filePath);");
                    conn.Execute("CREATE INDEX filesynctopichistories_unprocessed_key ON FileSyncTopicHistoryDB (newHistory,operation,fileSyncTopicID);");
                    conn.Execute("CREATE INDEX filesyncfiles_filepath_nocase_key ON FileSyncFileDB (filePath collate nocase);");
                    conn.Execute("CREATE INDEX filesyncfiles_folder_nocase_key ON FileSyncFileDB (folder collate nocase);");

                    // The version is stamped as 21 so that a later updateTables, whose last step
                    // is 20→21, runs no migration on this new schema. Raising the target in
                    // updateTables means raising this number too.
                    if (!conn.TableExists("DatabaseVersionDB"))
                    {
                        createDatabaseVersionTable(conn, 21);
                    }
                    else
                    {
                        // Reuses the existing version row and overwrites its number instead of
                        // inserting a second row. GetDatabaseVersion only ever reads the first
                        // row.
                        DatabaseVersionDB dbversion = GetDatabaseVersion(conn);
                        dbversion.databaseVersion = 21;
                        conn.Update<DatabaseVersionDB>(dbversion);
                    }
                }
            }
        }
        /// <summary>
        /// Creates DatabaseVersionDB and inserts one row with a new GUID id and the given version.
        /// It returns true on success. Any exception is logged and turned into false, so callers
        /// must check the result rather than catch.
        /// </summary>
        private bool createDatabaseVersionTable(DatabaseWrapper conn, long version)
        {
            bool OK = false;
            try
            {
                conn.CreateTableWithLogging<DatabaseVersionDB>();
                Console.WriteLine("Creating FileSyncDB Table DatabaseVersionDB for version=" + version.ToString());
                DatabaseVersionDB dbversion = new DatabaseVersionDB();
                dbversion.databaseVersionID = Guid.NewGuid().ToString();
                dbversion.databaseVersion = version;
                conn.Insert<DatabaseVersionDB>(dbversion);
                OK = true;
            }
            catch (Exception ex)
            {
                Logger?.LogError("DBConnection->createDatabaseVersionTable " + ex.ToString());
                OK = false;
            }
            return OK;
        }
        /// <summary>
        /// Returns the first DatabaseVersionDB row in query order, or null when the table is empty.
        /// Callers here dereference the result directly, so they depend on a row existing.
        /// </summary>
        private DatabaseVersionDB GetDatabaseVersion(DatabaseWrapper conn)
        {
            if (Global.Flags.InDepthSQLiteDebug)
            {
                Console.WriteLine("FileSyncDB DbConnection, GetDatabaseVersion");
            }
            DatabaseVersionDB dbversion = null;
            List<DatabaseVersionDB> dbv_list = conn.Query<DatabaseVersionDB>("select * from DatabaseVersionDB");
            if (dbv_list.Count > 0)
                dbversion = dbv_list[0];
            return dbversion;
        }
        /// <summary>
        /// Step-by-step migration. Each block fires only when the stored version equals exactly its
        /// source number, and it ends by writing the next number. In one call, a database at
        /// version 13 therefore runs 13→14, 14→15 and so on through 20→21, in that order, while a
        /// database already at 21 runs nothing.
        /// </summary>
        public void updateTables()
        {
            // Dropped for the same reason as in createTables: the migrations must run on this
            // instance's file through a freshly opened connection.
            if (_NavigationState.filesyncdb != null)
            {
                _NavigationState.filesyncdb.Close();
                _NavigationState.filesyncdb = null;
            }
            DatabaseWrapper conn = getCon();
            {

                if (!conn.TableExists("DatabaseVersionDB"))  // 0.6.5 and lower does not have the databaseversion table
                {
                    if (Global.Flags.InDepthSQLiteDebug)
                    {
                        Console.WriteLine("updateTables, databaseversiontableexists==false");
                    }
                    // Seeds version 0 so that every step from the first onward applies to a
                    // database with no version table.
                    if (!createDatabaseVersionTable(conn, 0))
                    {
                        Logger?.LogInformation("createDatabaseVersionTable returned false");
                    }
                }

                DatabaseVersionDB dbversion = GetDatabaseVersion(conn);
                if (dbversion.databaseVersion == 0 || dbversion.databaseVersion == 1)
                // 0.6.8.1 only has versions 0 or 1
                {
                    BelroVan.Global.Logger?.LogError("Updating File Sync Database to V2");
                    // ALTER TABLE leaves the new column NULL on existing rows, so the following
                    // UPDATE gives them a value. conn.Query is used here only to run the UPDATE
                    // statement.
                    conn.Execute("ALTER TABLE FileSyncSettingDB ADD COLUMN maxStorage integer");
                    conn.Query<FileSyncSettingDB>("UPDATE FileSyncSettingDB SET maxStorage=0");
                    dbversion.databaseVersion = 2;
                    conn.Update<DatabaseVersionDB>(dbversion);
                }
                dbversion = GetDatabaseVersion(conn); //retrieve the record that was updated so it does not fail on next update on Insert since the indexed key is there
                if (dbversion.databaseVersion == 2)
                {
                    BelroVan.Global.Logger?.LogError("Updating File Sync Database to V3");
                    // Adds a table for saved status along with the auto-sync columns. Existing
                    // settings rows get autoSync off and a 60 interval.
                    conn.CreateTableWithLogging<FileSyncSavedStatusDB>();
                    conn.Execute("ALTER TABLE FileSyncSettingDB ADD COLUMN autoSync integer");
                    conn.Execute("ALTER TABLE FileSyncSettingDB ADD COLUMN autoSyncInterval integer");
                    conn.Query<FileSyncSettingDB>("UPDATE FileSyncSettingDB SET autoSync=0, autoSyncInterval=60");
                    dbversion.databaseVersion = 3;
                    conn.Update<DatabaseVersionDB>(dbversion);
                }
                dbversion = GetDatabaseVersion(conn);
                if (dbversion.databaseVersion == 3)
                {
                    BelroVan.Global.Logger?.LogError("Updating File Sync Database to V4");
                    // Drops and recreates the cached-file table from its model class, so any rows
                    // cached before version 4 are discarded.
                    conn.Execute("DROP TABLE IF EXISTS FileSyncCachedFileDB");
                    conn.CreateTableWithLogging<FileSyncCachedFileDB>();
                    dbversion.databaseVersion = 4;
                    conn.Update<DatabaseVersionDB>(dbversion);
                }
                dbversion = GetDatabaseVersion(conn);
                if (dbversion.databaseVersion == 4)
                {
                    BelroVan.Global.Logger?.LogError("Updating File Sync Database to V5");
                    conn.Execute("ALTER TABLE FileSyncSettingDB ADD COLUMN activated integer");
                    conn.Execute("ALTER TABLE FileSyncSettingDB ADD COLUMN numberOfParallelUploads integer");
                    conn.Execute("ALTER TABLE FileSyncSettingDB ADD COLUMN numberOfParallelDownloads integer");
                    // Existing settings rows start deactivated, with 4 parallel uploads and 4
                    // parallel downloads.
                    conn.Query<FileSyncSettingDB>("UPDATE FileSyncSettingDB SET activated=0, numberOfParallelUploads=4, numberOfParallelDownloads=4");
                    dbversion.databaseVersion = 5;
                    conn.Update<DatabaseVersionDB>(dbversion);
                }
                dbversion = GetDatabaseVersion(conn);
                if (dbversion.databaseVersion == 5)
                {
                    BelroVan.Global.Logger?.LogError("Updating File Sync Database to V6");
                    conn.Execute("ALTER TABLE FileSyncSettingDB ADD COLUMN defaultFilterType string");
                    conn.Execute("ALTER TABLE FileSyncSettingDB ADD COLUMN defaultFiltersCreated string");
                    // Existing settings rows get the 'Standard' filter type and
                    // defaultFiltersCreated set to 0, so the default filters count as not yet
                    // created.
                    conn.Query<FileSyncSettingDB>("UPDATE FileSyncSettingDB SET defaultFilterType='Standard', defaultFiltersCreated=0");
                    dbversion.databaseVersion = 6;
                    conn.Update<DatabaseVersionDB>(dbversion);
                }
                dbversion = GetDatabaseVersion(conn);
                if (dbversion.databaseVersion == 6)
                {
                    BelroVan.Global.Logger?.LogError("Updating File Sync Database to V7");
                    FileSyncTopicDirectoryExclusionDB_Manager.CreateTable(conn);
                    dbversion.databaseVersion = 7;
                    conn.Update<DatabaseVersionDB>(dbversion);
                }
                dbversion = GetDatabaseVersion(conn);
                if (dbversion.databaseVersion == 7)
                {
                    BelroVan.Global.Logger?.LogError("Updating File Sync Database to V8");
                    // Marks every existing topic active; there is no WHERE clause, so this covers
                    // all rows.
                    conn.Execute("UPDATE FileSyncTopicDB SET active=1");
                    dbversion.databaseVersion = 8;
                    conn.Update<DatabaseVersionDB>(dbversion);
                }

                dbversion = GetDatabaseVersion(conn);
                if (dbversion.databaseVersion == 8)
                {
                    BelroVan.Global.Logger?.LogError("Updating File Sync Database to V9");
                    conn.Execute("ALTER TABLE FileSyncCachedFileDB ADD COLUMN needsCopiedToDirectories integer");
                    conn.Execute("ALTER TABLE FileSyncCachedFileDB ADD COLUMN needsCopiedFromDirectories integer");
                    conn.Execute("ALTER TABLE FileSyncCachedFileDB ADD COLUMN copyingToDirectories integer");
                    conn.Execute("ALTER TABLE FileSyncCachedFileDB ADD COLUMN copyingFromDirectories integer");
                    conn.Execute("ALTER TABLE FileSyncCachedFileDB ADD COLUMN copyToDirectoriesError integer");
                    conn.Execute("ALTER TABLE FileSyncCachedFileDB ADD COLUMN copyFromDirectoriesError integer");
                    // Resets all six new copy-state flags to 0 on existing cached-file rows,
                    // because ALTER leaves them NULL.
                    conn.Query<FileSyncCachedFileDB>("UPDATE FileSyncCachedFileDB SET needsCopiedToDirectories=0, needsCopiedFromDirectories=0, copyingToDirectories=0, copyingFromDirectories=0, copyToDirectoriesError=0, copyFromDirectoriesError=0");

                    dbversion.databaseVersion = 9;
                    conn.Update<DatabaseVersionDB>(dbversion);
                }

                dbversion = GetDatabaseVersion(conn);
                if (dbversion.databaseVersion == 9)
                {
                    BelroVan.Global.Logger?.LogError("Updating File Sync Database to V10");
                    // Adds the maintenance-flag table; the V21 step later writes a row into it.
                    conn.CreateTableWithLogging<FileSyncMaintenanceFlagDB>();
                    dbversion.databaseVersion = 10;
                    conn.Update<DatabaseVersionDB>(dbversion);
                }

                dbversion = GetDatabaseVersion(conn);
                if (dbversion.databaseVersion == 10)
                {
                    BelroVan.Global.Logger?.LogError("Updating File Sync Database to V11");
                    string strSQL = "SELECT * FROM fileSyncFolderConstantDB";
                    // Query returns a List (as GetDatabaseVersion shows), so deleting rows inside
                    // this loop does not disturb the iteration. Only the row named
                    // "{CompanyFilesDirectory}" is migrated.
                    foreach (FileSyncFolderConstantDB folderConstantEntry in conn.Query<FileSyncFolderConstantDB>(strSQL))
                    {
                        if (folderConstantEntry.folderConstantName == "{CompanyFilesDirectory}")
                        {
                            CRIO cRIO = new CRIO();
                            // Contains and Replace match "CompanyFiles" anywhere in the value, not
                            // just as the last segment. For example, "C:\Data\CompanyFiles" is
                            // moved on disk to "C:\Data\" plus the new folder name. Then the topic
                            // and file paths in the database are rewritten by the same substring
                            // replace.
                            if (folderConstantEntry.folderConstantValue.Contains("CompanyFiles"))
                            {

                                FilePathApp newDirectory = new FilePathApp(folderConstantEntry.folderConstantValue.Replace("\\CompanyFiles", "\\ObvaTra Consulting").Replace("/CompanyFiles", "/ObvaTra Consulting"));
                                cRIO.Directory.MoveDirectory(new FilePathApp(folderConstantEntry.folderConstantValue), newDirectory);

                                // Topic rows are chosen by folderPath alone. moveToFolderPath is
                                // rewritten only on those rows.
                                string strSQLReplacePath = "UPDATE FileSyncTopicDB SET folderPath=replace(folderPath,'CompanyFiles','ObvaTra Consulting') " +
                                    ",moveToFolderPath=replace(moveToFolderPath,'CompanyFiles','ObvaTra Consulting') " +
                                    " where folderPath like '%CompanyFiles%'";
                                conn.Query<FileSyncFolderConstantDB>(strSQLReplacePath);
                                // File rows are chosen by folder alone. parentFolder and filePath
                                // are rewritten only on those rows.
                                string strSQLReplaceFolder = "UPDATE FileSyncFileDB SET folder=replace(folder,'CompanyFiles','ObvaTra Consulting'), parentFolder=replace(parentFolder,'CompanyFiles','ObvaTra Consulting'), filePath=replace(filePath,'CompanyFiles','ObvaTra Consulting') " +
                                    " where folder like '%CompanyFiles%'";
                                conn.Query<FileSyncFolderConstantDB>(strSQLReplaceFolder);
                            }

                            FileSyncFolderConstantDB newFileConstantValue = new FileSyncFolderConstantDB();
                            newFileConstantValue.folderConstantName = "{RootDirectory}";
                            // Removes the folder segment, old or new, from the value to get the
                            // parent. For example, "C:\Data\CompanyFiles" or its moved form both
                            // give "C:\Data" as {RootDirectory}.
                            newFileConstantValue.folderConstantValue = folderConstantEntry.folderConstantValue.Replace("\\ObvaTra Consulting", "").Replace("/ObvaTra Consulting", "")
                                .Replace("\\CompanyFiles", "").Replace("/CompanyFiles", "")
                                .Replace("\\CompanyFiles", "").Replace("/CompanyFiles", "");
                            conn.Insert<FileSyncFolderConstantDB>(newFileConstantValue);

                            // The old constant is deleted after its replacement is inserted. Topic
                            // locations that began with the old token are then re-pointed to the
                            // root plus the new folder segment.
                            conn.Delete<FileSyncFolderConstantDB>(folderConstantEntry);
                            string strSQLReplaceFolderLocation = "UPDATE FileSyncTopicDB SET folderLocation=replace(folderLocation,'{CompanyFilesDirectory}','{RootDirectory}/ObvaTra Consulting') " +
                                " where folderLocation like '{CompanyFilesDirectory}%'";

                            conn.Query<FileSyncFolderConstantDB>(strSQLReplaceFolderLocation);
                        }
                    }
                    dbversion.databaseVersion = 11;
                    conn.Update<DatabaseVersionDB>(dbversion);
                }

                dbversion = GetDatabaseVersion(conn);
                if (dbversion.databaseVersion == 11)
                {
                    BelroVan.Global.Logger?.LogError("Updating File Sync Database to V12");
                    conn.Execute("ALTER TABLE FileSyncFileDB ADD COLUMN replacing integer");
                    conn.Execute("ALTER TABLE FileSyncFileDB ADD COLUMN opDiagnostics text");
                    // Existing file rows get replacing set to 0 and an empty diagnostics string.
                    // The settings rows also get an empty topicTypesJson.
                    conn.Query<FileSyncFileDB>("UPDATE FileSyncFileDB SET replacing=0, opDiagnostics=''");
                    conn.Execute("ALTER TABLE FileSyncSettingDB ADD COLUMN topicTypesJson text");
                    conn.Query<FileSyncSettingDB>("UPDATE FileSyncSettingDB SET topicTypesJson=''");
                    dbversion.databaseVersion = 12;
                    conn.Update<DatabaseVersionDB>(dbversion);
                }
                dbversion = GetDatabaseVersion(conn);
                if (dbversion.databaseVersion == 12)
                {
                    BelroVan.Global.Logger?.LogError("Updating File Sync Database to V13");
                    // Turns every forward slash in topic folder paths into a backslash; for
                    // example, "a/b" becomes "a\b". In SQL the '\' literal is a single backslash.
                    var strSQL = "UPDATE FileSyncTopicDB SET folderPath=replace(folderPath,'/','\\')";
                    conn.Query<FileSyncTopicDB>(strSQL);
                    dbversion.databaseVersion = 13;
                    conn.Update<DatabaseVersionDB>(dbversion);
                }
                dbversion = GetDatabaseVersion(conn);
                if (dbversion.databaseVersion == 13)
                {
                    BelroVan.Global.Logger?.LogError("Updating File Sync Database to V14");
                    // Adds the lookup indexes on checksum, paths, folders, topic id and
                    // unprocessed history. createTables already builds these for a new database,
                    // which is stamped past this step.
                    conn.Execute("CREATE INDEX filesynccachedfiles_sha1checksum_key ON FileSyncCachedFileDB (sha1Checksum);");
                    conn.Execute("CREATE INDEX filesyncfiles_filepath_key ON FileSyncFileDB (filePath);");
                    conn.Execute("CREATE INDEX filesyncfiles_folder_key ON FileSyncFileDB (folder);");
                    conn.Execute("CREATE INDEX filesyncfiles_parentfolder_key ON FileSyncFileDB (parentFolder);");
                    conn.Execute("CREATE INDEX filesyncfiles_filesynctopicid_key ON FileSyncFileDB (fileSyncTopicID);");
                    conn.Execute("CREATE INDEX filesyncfiles_filesynctopicandfilepath_key ON FileSyncFileDB (fileSyncTopicID,filePath);");
                    conn.Execute("CREATE INDEX filesynctopichistories_unprocessed_key ON FileSyncTopicHistoryDB (newHistory,operation,fileSyncTopicID);");
                    dbversion.databaseVersion = 14;
                    conn.Update<DatabaseVersionDB>(dbversion);
                }
                dbversion = GetDatabaseVersion(conn);
                if (dbversion.databaseVersion == 14)
                {
                    BelroVan.Global.Logger?.LogError("Updating File Sync Database to V15");
                    // Case-insensitive index, so comparisons that use nocase collation on filePath
                    // can use an index.
                    conn.Execute("CREATE INDEX filesyncfiles_filepath_nocase_key ON FileSyncFileDB (filePath collate nocase);");
                    dbversion.databaseVersion = 15;
                    conn.Update<DatabaseVersionDB>(dbversion);
                }
                dbversion = GetDatabaseVersion(conn);
                if (dbversion.databaseVersion == 15)
                {
                    BelroVan.Global.Logger?.LogError("Updating File Sync Database to V16");
                    conn.Execute("CREATE INDEX filesyncfiles_folder_nocase_key ON FileSyncFileDB (folder collate nocase);");
                    dbversion.databaseVersion = 16;
                    conn.Update<DatabaseVersionDB>(dbversion);
                }

                dbversion = GetDatabaseVersion(conn);
                if (dbversion.databaseVersion == 16)
                {
                    BelroVan.Global.Logger?.LogError("Updating File Sync Database to V17");
                    // Removes history and file rows whose filename ends in ".crtemp"; LIKE here
                    // matches that suffix.
                    conn.Execute("DELETE FROM FileSyncTopicHistoryDB WHERE filename like '%.crtemp' ");
                    conn.Execute("DELETE FROM FileSyncFileDB WHERE filename like '%.crtemp' ");
                    dbversion.databaseVersion = 17;
                    conn.Update<DatabaseVersionDB>(dbversion);
                }
                dbversion = GetDatabaseVersion(conn);
                if (dbversion.databaseVersion == 17)
                {
                    BelroVan.Global.Logger?.LogError("Updating File Sync Database to V18");
                    // DEFAULT clauses fill existing rows directly, so unlike earlier steps no
                    // UPDATE follows. Files become unarchived and auto-download, with no manual
                    // download, and topics get an empty archive version.
                    conn.Execute("ALTER TABLE FileSyncFileDB ADD COLUMN archived integer DEFAULT 0;");
                    conn.Execute("ALTER TABLE FileSyncFileDB ADD COLUMN autoDownload integer DEFAULT 1;");
                    conn.Execute("ALTER TABLE FileSyncFileDB ADD COLUMN manualDownload integer DEFAULT 0;");
                    conn.Execute("ALTER TABLE FileSyncTopicDB ADD COLUMN lastArchiveHistoryVersion text default '';");
                    dbversion.databaseVersion = 18;
                    conn.Update<DatabaseVersionDB>(dbversion);
                }
                dbversion = GetDatabaseVersion(conn);
                if (dbversion.databaseVersion == 18)
                {
                    BelroVan.Global.Logger?.LogError("Updating File Sync Database to V19");
                    // Creates the archive history table; createTables also creates it for new
                    // databases.
                    conn.CreateTableWithLogging<FileSyncArchiveHistoryDB>();
                    dbversion.databaseVersion = 19;
                    conn.Update<DatabaseVersionDB>(dbversion);
                }
                dbversion = GetDatabaseVersion(conn);
                if (dbversion.databaseVersion == 19)
                {
                    BelroVan.Global.Logger?.LogError("Updating File Sync Database to V20");
                    // This step changes no schema; it only advances the stored version number.
                    dbversion.databaseVersion = 20;
                    conn.Update<DatabaseVersionDB>(dbversion);
                }
                dbversion = GetDatabaseVersion(conn);
                if (dbversion.databaseVersion == 20)
                {
                    BelroVan.Global.Logger?.LogError("Updating File Sync Database to V21");
                    // Queues a one-time maintenance flag named 'PurgeFileSyncFilesFix1'. Code that
                    // reads FileSyncMaintenanceFlagDB sees it after this step. createTables does
                    // not insert it, so a database created at version 21 never gets this row.
                    conn.Execute("insert into FileSyncMaintenanceFlagDB (fileSyncMaintenanceFlag) Values('PurgeFileSyncFilesFix1');");
                    dbversion.databaseVersion = 21;
                    conn.Update<DatabaseVersionDB>(dbversion);
                }
            }
        }

    }
}
