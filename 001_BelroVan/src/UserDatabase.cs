/*
 * Manages one user's local SQLite farm database. It works out the file path, builds or seeds the
 * schema, migrates older files step by step to schema version 55, and provides the reads and
 * writes the app needs for uploads, file downloads and farm records. createDatabase either copies
 * a bundled default database and then runs updateTables, or creates every table directly at
 * version 55; in both cases an existing DeviceDB table is what marks a file as already built.
 * Migration steps queue server re-downloads as TableDataRequestDB rows through
 * AddTableDownloadRequest, while local edits are queued for upload as JSON rows in UploadQueueDB
 * through addUploadString. Every query goes through getCon, which asks DatabaseWrapper_Controller
 * for the connection of DBPath(), so the path fields decide which file each call touches, and
 * several methods also read the shared Global navigation state for the current user and farm.
 */
using BelroVan;
using RenraTec.Sync;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Xamarin.CommunityToolkit.Extensions;

namespace BelroVan
{
    /// <summary>
    /// Bound to one user's database file through its path fields. The instance holds no connection
    /// of its own, so each method fetches one through getCon and works on whatever connection the
    /// controller returns for DBPath().
    /// </summary>
    public class UserDatabase
    {
        /// <summary>
        /// Used only by DBName when _userDBPath is empty, where it becomes part of the file name;
        /// with a relative folder set, every user gets the same file name inside their own folder.
        /// </summary>
        public string userName;
        /// <summary>
        /// Relative folder under dataDirectory that holds the file. The empty default selects the
        /// flat layout in DBName and DBPath, so the first constructor always yields a name built
        /// from userName.
        /// </summary>
        public string _userDBPath = "";
        /// <summary>
        /// Kept for its globalDatabase, which copyDatabase uses to record the seeded
        /// general-information sync time for the device user.
        /// </summary>
        private NavigationState _NavigationState;
        /// <summary>
        /// Root folder that DBPath combines with the optional relative folder and the file name.
        /// </summary>
        private string dataDirectory;

        /// <summary>
        /// Leaves _userDBPath at its empty default, so files reached through this constructor live
        /// directly in dataDirectory and carry userName in their name.
        /// </summary>
        public UserDatabase(string userName, NavigationState navigationState, string dataDirectory)
        {
            this.userName = userName;
            this._NavigationState = navigationState;
            this.dataDirectory = dataDirectory;
        }

        /// <summary>
        /// Takes the relative folder and user name from the device-user record; a non-empty
        /// relative_userdbpath switches DBPath to a per-user folder with a fixed file name.
        /// </summary>
        public UserDatabase(ClientDeviceUserDB clientDeviceUserDB, NavigationState navigationState, string dataDirectory)
        {
            this._userDBPath = clientDeviceUserDB.relative_userdbpath;
            this.userName = clientDeviceUserDB.username;
            this._NavigationState = navigationState;
            this.dataDirectory = dataDirectory;
        }

        /// <summary>
        /// Created once per instance. The property below hands out this same object on every read,
        /// so subscribers attached through one read see events raised through any other.
        /// </summary>
        private CREventSource crEventSource = new CREventSource();
        public CREventSource CREventSource
        {
            get { return crEventSource; }
        }

        /// <summary>
        /// Every database call in this class starts here. The connection is looked up by the
        /// current DBPath(), so changing the path fields sends all later calls to a different file.
        /// </summary>
        public DatabaseWrapper getCon()
        {
            return DatabaseWrapper_Controller.GetConnection(DBPath());
        }

        /// <summary>
        /// Picks the file name from the layout. With _userDBPath empty, userName "abc" gives
        /// "db23_abcFarm.db"; with a relative folder set, the name is always "db23_Farm.db" and the
        /// folder tells users apart.
        /// </summary>
        private string DBName()
        {
            if (_userDBPath.Length == 0)
            {
                //Old v7 logic
                return "db23_" + userName + "Farm.db";
            }
            return "db23_Farm.db";
        }

        /// <summary>
        /// Uses the same empty-path test as DBName. For example, dataDirectory "/d" with
        /// _userDBPath "u1" gives "/d/u1/db23_Farm.db", while an empty _userDBPath and userName
        /// "abc" give "/d/db23_abcFarm.db"; the separator follows the platform.
        /// </summary>
        public string DBPath()
        {
            if(_userDBPath.Length == 0)
            {
                //old V7 logic
                return Path.Combine(dataDirectory, DBName());
            }
            return Path.Combine(dataDirectory, _userDBPath, DBName());
        }

        /// <summary>
        /// Builds the file in one of two ways: copy the bundled default and migrate it, or create
        /// the schema from scratch. Both ways leave an existing file alone when it already has
        /// DeviceDB, but the copy path still runs updateTables on it.
        /// </summary>
        public void createDatabase(bool CopyDefaultUserDB, ClientDeviceUserDB? clientDeviceUserDB = null)
        {
            if (CopyDefaultUserDB)
            {
                // updateTables must follow the copy because the bundled file can carry an older
                // DatabaseVersionDB value. updateTables closes and reopens the connection so that
                // the newly written file is the one migrated.
                copyDatabase(clientDeviceUserDB);
                updateTables();
            }
            else
            {
                // Builds every table at version 55 directly, so no migration step runs later for a
                // database made this way.
                createTables(CopyDefaultUserDB);
            }
        }

        /// <summary>
        /// Replaces a file that lacks DeviceDB with the bundled default database, then gives the
        /// copy a fresh DeviceDB row for this device. The delete, copy and seeding run only when
        /// DeviceDB is missing, so a built user database is left as it is. Any exception is logged
        /// and swallowed, so createDatabase goes on to updateTables even after a failed copy.
        /// </summary>
        [SuppressMessage("Performance", "CA1806:Do not ignore method results", Justification = "<Pending>")]
        private void copyDatabase(ClientDeviceUserDB? clientDeviceUserDB)
        {
            try
            {
                var conn = getCon();

                // DeviceDB is the marker of a built database. Its absence covers both a missing
                // file and one left empty or half made.
                if(!conn.TableExists("DeviceDB"))
                {
                    var filePath = DBPath();
                    // The connection is closed before the delete so that no open handle keeps the
                    // old file in use. The short sleep gives the file system time to finish
                    // removing it before the copy writes to the same path.
                    DatabaseWrapper_Controller.CloseConnection(filePath);
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                        Thread.Sleep(500);
                    }
                    string DefaultUserDBResourceFilenName = "DefaultUserDB.db";
                    string LastSyncTimeGeneralInformationTicks = "20832873";

                    // The resource name and sync tick string in effect are the pair assigned last
                    // before CopyToFile. That tick string is then written both to DeviceDB and to
                    // the global database, so both records match the bundled file.
                    DefaultUserDBResourceFilenName = "DefaultUserDBNew.db";
                    LastSyncTimeGeneralInformationTicks = "193581066";

                    if (Global.navigationState.ServerAddress == "new.fieldserver.example")
                    {
                        DefaultUserDBResourceFilenName = "DefaultUserDBNew.db";
                        LastSyncTimeGeneralInformationTicks = "193581066";
                    }

                    // A failed copy is only logged. The steps after it then work on whatever file
                    // getCon opens at the path, and any error there lands in the catch below.
                    if (!ResourceFileReader.CopyToFile(DefaultUserDBResourceFilenName, filePath))
                    {
                        Global.Logger?.LogError("DefaultUserDB.db Does not exist");
                    }
                    // A new connection is taken after the copy because the earlier one was closed.
                    // The bundled file's DeviceDB rows are cleared so the device does not inherit
                    // the identity stored in the default copy.
                    var dbwrapper = getCon();
                    //Empty DeviceDB Table
                    dbwrapper.ClearTableData<DeviceDB>();

                    // Seeds the single DeviceDB row: a new random deviceID, not registered, and
                    // lastSyncTime "0". General information starts from the bundled tick string
                    // instead of from zero.
                    DeviceDB deviceDB = new DeviceDB();
                    deviceDB.deviceID = Guid.NewGuid().ToString();
                    deviceDB.haveRegister = 0; //0 - No, 1 - Yes
                    deviceDB.lastSyncTime = "0"; //* Set to zero to download all data to device from list ChangesType

                    deviceDB.lastSyncTimeGeneralInformation = LastSyncTimeGeneralInformationTicks;

                    dbwrapper.Insert<DeviceDB>(deviceDB);

                    // Without a device-user record only the local DeviceDB row is seeded. With
                    // one, the global database receives the same General sync time, so both places
                    // agree.
                    if (clientDeviceUserDB != null)
                    {
                        ClientDeviceUserDB_Manager.setLastSyncTime(clientDeviceUserDB,_NavigationState.globalDatabase, LastSyncTimeGeneralInformationTicks, ChangesType.General); //Higher than default, will only download new data if needed
                    }
                }
            }
            catch (Exception e)
            {
                // The full exception text goes to the logger when one is set; with Global.Logger
                // null the failure passes silently.
                Global.Logger?.LogError(e.ToString());
            }

        }

        /// <summary>
        /// Creates the full schema at version 55 in one pass. The DeviceDB check means a second
        /// call on a built file does nothing. The CREATE INDEX statements have no IF NOT EXISTS,
        /// and SQLite rejects an index name that already exists, so this check is also what keeps
        /// them from failing on a rerun. Any table added here also needs a migration step in
        /// updateTables, and the version passed at the end must equal the last step's target.
        /// </summary>
        private void createTables(bool CopyDefaultUserDB)
        {
            DatabaseWrapper conn = getCon();
            if (!conn.TableExists("DeviceDB"))
            {
                // Tables are created before the index statements that refer to them; every indexed
                // table is created in this first block.
                conn.CreateTableWithLogging<DeviceDB>();
                conn.CreateTableWithLogging<UserDB>();
                conn.CreateTableWithLogging<BlendDB>();
                conn.CreateTableWithLogging<ContactDB>();
                conn.CreateTableWithLogging<CropDB>();
                conn.CreateTableWithLogging<CropPlantingDB>();
                conn.CreateTableWithLogging<CropPlantingVarietyDB>();
                conn.CreateTableWithLogging<CropPlantingYieldDB>();
                conn.CreateTableWithLogging<CropVarietyDB>();
                conn.CreateTableWithLogging<FarmDB>();
                conn.CreateTableWithLogging<FarmContactDB>();
                conn.CreateTableWithLogging<FarmFieldSettingDB>();
                conn.CreateTableWithLogging<FertilizerDB>();
                conn.CreateTableWithLogging<FertilizerRateUnitDB>();
                conn.CreateTableWithLogging<FieldDB>();
                conn.CreateTableWithLogging<FieldMapDB>();
                conn.CreateTableWithLogging<FieldOperationDB>();
                conn.CreateTableWithLogging<FieldOperationBlendDB>();
                conn.CreateTableWithLogging<FieldOperationFertilizerDB>();
                conn.CreateTableWithLogging<FieldOperationFieldWorkDB>();
                conn.CreateTableWithLogging<FieldOperationProductDB>();
                conn.CreateTableWithLogging<FieldOperationSeedRateDB>();
                conn.CreateTableWithLogging<FieldWorkOrderDB>();
                conn.CreateTableWithLogging<FieldWorkOrderBlendDB>();
                conn.CreateTableWithLogging<FieldWorkOrderFertilizerDB>();
                conn.CreateTableWithLogging<FieldWorkOrderFieldWorkDB>();
                conn.CreateTableWithLogging<FieldWorkOrderProductDB>();
                conn.CreateTableWithLogging<FieldWorkOrderSeedRateDB>();
                conn.CreateTableWithLogging<FieldWorkTypeDB>();
                conn.CreateTableWithLogging<FileReferenceDB>();
                conn.CreateTableWithLogging<HerbicideDB>();
                conn.CreateTableWithLogging<HerbicideRateDB>();
                conn.CreateTableWithLogging<HerbicideRateUnitDB>();
                conn.CreateTableWithLogging<NoteDB>();
                conn.CreateTableWithLogging<NoteCategoryDB>();
                conn.CreateTableWithLogging<SeedRateUnitDB>();
                conn.CreateTableWithLogging<UploadQueueDB>();
                conn.CreateTableWithLogging<UserNoteDB>();
                conn.CreateTableWithLogging<FieldWorkOrderPriorityDB>();
                conn.CreateTableWithLogging<TableDataRequestDB>();
                conn.CreateTableWithLogging<FieldOperationHarvestDB>();
                conn.CreateTableWithLogging<FieldWorkOrderHarvestDB>();
                conn.CreateTableWithLogging<CropDevelopmentStageDB>();
                conn.CreateTableWithLogging<CropDiseaseDB>();
                conn.CreateTableWithLogging<CropDiseaseSeverityDB>();
                conn.CreateTableWithLogging<CropHealthDB>();
                conn.CreateTableWithLogging<CropHealthObservationDetailDB>();
                conn.CreateTableWithLogging<CropInsectDB>();
                conn.CreateTableWithLogging<CropInsectSeverityDB>();
                conn.CreateTableWithLogging<CropStageDB>();
                conn.CreateTableWithLogging<DiseaseObservationDetailDB>();
                conn.CreateTableWithLogging<InsectObservationDetailDB>();
                conn.CreateTableWithLogging<OverallRatingDB>();
                conn.CreateTableWithLogging<WeedDB>();
                conn.CreateTableWithLogging<WeedDistributionDB>();
                conn.CreateTableWithLogging<WeedObservationDB>();
                conn.CreateTableWithLogging<WeedObservationDetailDB>();
                conn.CreateTableWithLogging<WeedObservationRequestDB>();
                conn.CreateTableWithLogging<WeedObservationCropStageDB>();
                conn.CreateTableWithLogging<WeedSeverityDB>();
                conn.CreateTableWithLogging<WeedStageDB>();
                conn.CreateTableWithLogging<WeedTypeDB>();
                // These indexes are the same set the 5→6 migration adds, so a file built here and
                // one migrated from version 5 end up with the same indexes.
                conn.Execute("CREATE INDEX fieldoperationdb_index1 ON FieldOperationDB (fieldWorkOrderID);");
                conn.Execute("CREATE INDEX fieldoperationdb_index2 ON FieldOperationDB (endTimeStamp);");
                conn.Execute("CREATE INDEX fieldworkorderdb_index1 ON FieldWorkOrderDB (fieldWorkOrderID);");
                conn.Execute("CREATE INDEX fieldworkorderdb_index2 ON FieldWorkOrderDB (fieldWorkOrderID,CompletedWithChanges,Completed);");
                conn.Execute("CREATE INDEX fieldworkorderdb_index3 ON FieldWorkOrderDB (cropPlantingID, isSeedWorkOrder);");
                conn.Execute("CREATE INDEX cropplantingdb_index1 ON CropPlantingDB (farmID);");
                conn.Execute("CREATE INDEX cropplantingdb_index2 ON CropPlantingDB ( farmID,cropPlantingID);");
                conn.Execute("CREATE INDEX cropplantingdb_index3 ON CropPlantingDB ( cropPlantingID);");
                conn.Execute("CREATE INDEX cropplantingvarietydb_index1 ON CropPlantingVarietyDB (cropPlantingID);");
                conn.Execute("CREATE INDEX fieldworkorderseedratedb_index1 ON FieldWorkOrderSeedRateDB ( fieldWorkOrderID);");
                conn.Execute("CREATE INDEX fieldworkorderfertilizerdb_index1 ON FieldWorkOrderFertilizerDB ( fieldWorkOrderID);");
                conn.Execute("CREATE INDEX fieldworkorderblenddb_index1 ON FieldWorkOrderBlendDB ( fieldWorkOrderID);");
                conn.Execute("CREATE INDEX fieldworkorderfieldworkdb_index1 ON FieldWorkOrderFieldWorkDB ( fieldWorkOrderID);");
                conn.Execute("CREATE INDEX fieldworkorderproductdb_index1 ON FieldWorkOrderProductDB ( fieldWorkOrderID);");
                conn.Execute("CREATE INDEX fieldoperationseedratedb_index1 ON FieldOperationSeedRateDB ( fieldOperationID);");
                conn.Execute("CREATE INDEX fieldoperationfertilizerdb_index1 ON FieldOperationFertilizerDB ( fieldOperationID);");
                conn.Execute("CREATE INDEX fieldoperationblenddb_index1 ON FieldOperationBlendDB ( fieldOperationID);");
                conn.Execute("CREATE INDEX fieldoperationfieldworkdb_index1 ON FieldOperationFieldWorkDB ( fieldOperationID);");
                conn.Execute("CREATE INDEX fieldoperationproductdb_index1 ON FieldOperationProductDB ( fieldOperationID);");
                // The tables from here on correspond to later migration steps in updateTables,
                // which add the same tables to older files.
                conn.CreateTableWithLogging<NoteFileDB>();
                conn.CreateTableWithLogging<ZoneConfigDB>();
                conn.CreateTableWithLogging<CropZoneConfigDB>();
                conn.CreateTableWithLogging<CropVarietyZoneConfigDB>();
                conn.CreateTableWithLogging<WeedZoneConfigDB>();
                conn.CreateTableWithLogging<HerbicideZoneConfigDB>();
                conn.CreateTableWithLogging<FarmZoneConfigDB>();
                conn.CreateTableWithLogging<SoilTestDB>();
                conn.CreateTableWithLogging<TissueTestDB>();
                conn.CreateTableWithLogging<SoilTestSampleNameDB>();
                conn.CreateTableWithLogging<TissueTestSampleNameDB>();
                conn.CreateTableWithLogging<SoilTestFieldAreaDB>();
                conn.CreateTableWithLogging<TissueTestFieldAreaDB>();
                conn.CreateTableWithLogging<EquipmentTypeDB>();
                conn.CreateTableWithLogging<EquipmentManufacturerDB>();
                conn.CreateTableWithLogging<PartCategoryDB>();
                conn.CreateTableWithLogging<ReleaseNoteDB>();
                conn.CreateTableWithLogging<EquipmentDB>();
                conn.CreateTableWithLogging<EquipmentFuelDB>();
                conn.CreateTableWithLogging<EquipmentMaintenanceDB>();
                conn.CreateTableWithLogging<FarmEquipmentDB>();
                conn.CreateTableWithLogging<CompanyDB>();
                conn.CreateTableWithLogging<GPSLocationDB>();
                conn.CreateTableWithLogging<FarmSeedRateCalcDB>();
                conn.CreateTableWithLogging<PlantStandObservationDB>();
                conn.CreateTableWithLogging<InsectSeverityDB>();
                conn.CreateTableWithLogging<DiseaseSeverityDB>();
                conn.CreateTableWithLogging<FieldVRDefaultsDB>();
                conn.CreateTableWithLogging<VRZoneObservationDB>();
                conn.CreateTableWithLogging<SoilSurveyPolygonCacheDB>();
                conn.CreateTableWithLogging<Map3DDB>();
                conn.CreateTableWithLogging<ProductMixDB>();
                conn.CreateTableWithLogging<ProductMixProductDB>();

                conn.CreateTableWithLogging<ConversationDB>();
                conn.CreateTableWithLogging<ConversationUnsentDB>();
                conn.CreateTableWithLogging<ConversationPostDB>();
                conn.CreateTableWithLogging<ConversationShareDB>();
                conn.CreateTableWithLogging<ConversationTagDB>();
                conn.CreateTableWithLogging<ConversationUserDB>();
                conn.CreateTableWithLogging<MessagingSettingsDB>();
                // MessagingSettingsDB gets one row with id 1 and zero tick counters. The 35→36
                // migration inserts the same row, so both build paths start messaging from tick 0.
                conn.Execute("INSERT INTO MessagingSettingsDB" +
                    "(messagingSettingID,getConversationsTicks,getPostsTicks) " +
                    "VALUES(1,0,0);");

                conn.CreateTableWithLogging<TaggedPointDB>();

                conn.CreateTableWithLogging<CompanyFarmSoilSamplingNoteDB>();
                conn.CreateTableWithLogging<FieldWorkOrderSoilTestDB>();

                conn.CreateTableWithLogging<CompanySoilSamplePackageDB>();

                conn.CreateTableWithLogging<FieldRegionDB>();

                conn.CreateTableWithLogging<VariableRatePrescriptionDB>();

                conn.CreateTableWithLogging<CompanyVRLegendDB>();

                conn.CreateTableWithLogging<FertilityPlanDB>();
                conn.CreateTableWithLogging<FertilityPlanBlendDB>();
                conn.CreateTableWithLogging<FertilityPlanCropPlantingDB>();
                conn.CreateTableWithLogging<FertilityPlanCropPlantingBlendDB>();
                conn.CreateTableWithLogging<FertilityPlanFieldWorkOrderDB>();

                conn.CreateTableWithLogging<ProductPriceDB>();
                conn.CreateTableWithLogging<PriceListDB>();
                conn.CreateTableWithLogging<PriceListPermissionDB>();

                // This 55 must match the target of the final step in updateTables. If it were
                // lower, the next updateTables call would run migrations against tables that are
                // already in their newest shape.
                createDatabaseVersionTable(conn, 55);

            }

        }

        /// <summary>
        /// Creates DatabaseVersionDB and inserts one row with the given version, returning false
        /// instead of throwing when either call fails. The insert is not conditional, so calling
        /// this where a row already exists adds a second row, and GetDatabaseVersion then reads
        /// whichever row its query returns first.
        /// </summary>
        private bool createDatabaseVersionTable(DatabaseWrapper conn, long version)
        {
            bool Success = false;
            try
            {
                conn.CreateTableWithLogging<DatabaseVersionDB>();
                System.Console.WriteLine("Creating Table DatabaseVersionDB for version=" + version.ToString());
                DatabaseVersionDB databaseVersion = new DatabaseVersionDB();
                // The row id is a new random GUID, so callers never need to know it;
                // GetDatabaseVersion finds the row by reading the whole table.
                databaseVersion.databaseVersionID = Guid.NewGuid().ToString();
                databaseVersion.databaseVersion = version;
                conn.Insert<DatabaseVersionDB>(databaseVersion);
                Success = true;
            }
            catch (Exception e)
            {
                Global.Logger?.LogError("DBConnection->createDatabaseVersionTable " + e.ToString());
                Success = false;
            }
            return Success;
        }

        /// <summary>
        /// Adds only FieldWorkOrderPriorityDB on the current connection; the 0/1→2 migration
        /// creates the same table when it is missing.
        /// </summary>
        public void createFieldWorkOrderPriorityTable()
        {
            DatabaseWrapper conn = getCon();
            conn.CreateTableWithLogging<FieldWorkOrderPriorityDB>();
        }


        /// <summary>
        /// Drops the listed tables, DeviceDB and DatabaseVersionDB among them. A later
        /// createDatabase(false) therefore sees no DeviceDB and rebuilds the schema with a fresh
        /// version row. Rows in the dropped tables are lost. Downloaded files on disk are not
        /// touched here; deleteLocalFiles removes those separately.
        /// </summary>
        public void dropTables()
        {
            DatabaseWrapper conn = getCon();
            conn.DropTable<DeviceDB>();
            conn.DropTable<UserDB>();
            conn.DropTable<BlendDB>();
            conn.DropTable<ContactDB>();
            conn.DropTable<CropDB>();
            conn.DropTable<CropPlantingDB>();
            conn.DropTable<CropPlantingVarietyDB>();
            conn.DropTable<CropPlantingYieldDB>();
            conn.DropTable<CropVarietyDB>();
            conn.DropTable<DatabaseVersionDB>();
            conn.DropTable<FarmDB>();
            conn.DropTable<FarmContactDB>();
            conn.DropTable<FarmFieldSettingDB>();
            conn.DropTable<FertilizerDB>();
            conn.DropTable<FertilizerRateUnitDB>();
            conn.DropTable<FieldDB>();
            conn.DropTable<FieldMapDB>();
            conn.DropTable<FieldOperationDB>();
            conn.DropTable<FieldOperationBlendDB>();
            conn.DropTable<FieldOperationFertilizerDB>();
            conn.DropTable<FieldOperationFieldWorkDB>();
            conn.DropTable<FieldOperationProductDB>();
            conn.DropTable<FieldOperationSeedRateDB>();
            conn.DropTable<FieldWorkOrderDB>();
            conn.DropTable<FieldWorkOrderBlendDB>();
            conn.DropTable<FieldWorkOrderFertilizerDB>();
            conn.DropTable<FieldWorkOrderFieldWorkDB>();
            conn.DropTable<FieldWorkOrderProductDB>();
            conn.DropTable<FieldWorkOrderSeedRateDB>();
            conn.DropTable<FieldWorkTypeDB>();
            conn.DropTable<FileReferenceDB>();
            conn.DropTable<HerbicideDB>();
            conn.DropTable<HerbicideRateDB>();
            conn.DropTable<HerbicideRateUnitDB>();
            conn.DropTable<NoteDB>();
            conn.DropTable<NoteCategoryDB>();
            conn.DropTable<SeedRateUnitDB>();
            conn.DropTable<UploadQueueDB>();
            conn.DropTable<UserNoteDB>();
            conn.DropTable<FieldWorkOrderPriorityDB>();
            conn.DropTable<TableDataRequestDB>();
            conn.DropTable<FieldOperationHarvestDB>();
            conn.DropTable<FieldWorkOrderHarvestDB>();
            conn.DropTable<CropDevelopmentStageDB>();
            conn.DropTable<CropDiseaseDB>();
            conn.DropTable<CropDiseaseSeverityDB>();
            conn.DropTable<CropHealthDB>();
            conn.DropTable<CropHealthObservationDetailDB>();
            conn.DropTable<CropInsectDB>();
            conn.DropTable<CropInsectSeverityDB>();
            conn.DropTable<CropStageDB>();
            conn.DropTable<DiseaseObservationDetailDB>();
            conn.DropTable<InsectObservationDetailDB>();
            conn.DropTable<OverallRatingDB>();
            conn.DropTable<WeedDB>();
            conn.DropTable<WeedDistributionDB>();
            conn.DropTable<WeedObservationDB>();
            conn.DropTable<WeedObservationDetailDB>();
            conn.DropTable<WeedObservationRequestDB>();
            conn.DropTable<WeedObservationCropStageDB>();
            conn.DropTable<WeedSeverityDB>();
            conn.DropTable<WeedStageDB>();
            conn.DropTable<WeedTypeDB>();
            conn.DropTable<NoteFileDB>();
            conn.DropTable<ZoneConfigDB>();
            conn.DropTable<CropZoneConfigDB>();
            conn.DropTable<CropVarietyZoneConfigDB>();
            conn.DropTable<WeedZoneConfigDB>();
            conn.DropTable<HerbicideZoneConfigDB>();
            conn.DropTable<FarmZoneConfigDB>();
            conn.DropTable<SoilTestDB>();
            conn.DropTable<TissueTestDB>();
            conn.DropTable<SoilTestSampleNameDB>();
            conn.DropTable<TissueTestSampleNameDB>();
            conn.DropTable<SoilTestFieldAreaDB>();
            conn.DropTable<TissueTestFieldAreaDB>();
            conn.DropTable<EquipmentTypeDB>();
            conn.DropTable<EquipmentManufacturerDB>();
            conn.DropTable<PartCategoryDB>();
            conn.DropTable<ReleaseNoteDB>();
            conn.DropTable<EquipmentDB>();
            conn.DropTable<EquipmentFuelDB>();
            conn.DropTable<EquipmentMaintenanceDB>();
            conn.DropTable<FarmEquipmentDB>();
            conn.DropTable<CompanyDB>();
            conn.DropTable<GPSLocationDB>();
            conn.DropTable<FarmSeedRateCalcDB>();
            conn.DropTable<PlantStandObservationDB>();
            conn.DropTable<InsectSeverityDB>();
            conn.DropTable<DiseaseSeverityDB>();
            conn.DropTable<FieldVRDefaultsDB>();
            conn.DropTable<VRZoneObservationDB>();
            conn.DropTable<SoilSurveyPolygonCacheDB>();
            conn.DropTable<Map3DDB>();
            conn.DropTable<ProductMixDB>();
            conn.DropTable<ProductMixProductDB>();
            conn.DropTable<ConversationDB>();
            conn.DropTable<ConversationUnsentDB>();
            conn.DropTable<ConversationPostDB>();
            conn.DropTable<ConversationShareDB>();
            conn.DropTable<ConversationTagDB>();
            conn.DropTable<ConversationUserDB>();
            conn.DropTable<MessagingSettingsDB>();
            conn.DropTable<TaggedPointDB>();
            conn.DropTable<CompanyFarmSoilSamplingNoteDB>();
            conn.DropTable<FieldWorkOrderSoilTestDB>();
            conn.DropTable<CompanySoilSamplePackageDB>();
            conn.DropTable<FieldRegionDB>();
            conn.DropTable<VariableRatePrescriptionDB>();
            conn.DropTable<CompanyVRLegendDB>();
            conn.DropTable<FertilityPlanDB>();
            conn.DropTable<FertilityPlanBlendDB>();
            conn.DropTable<FertilityPlanCropPlantingDB>();
            conn.DropTable<FertilityPlanCropPlantingBlendDB>();
            conn.DropTable<FertilityPlanFieldWorkOrderDB>();
            conn.DropTable<ProductPriceDB>();
        }

        /// <summary>
        /// Removes from disk every file that the database marks as downloaded. Paths are built from
        /// Global.dataDirectory plus each row's fileName, not from this instance's dataDirectory.
        /// The rows keep haveFile=1, and because the list comes from FileReferenceDB, this must run
        /// before that table is dropped or cleared.
        /// </summary>
        public void deleteLocalFiles()
        {
            List<FileReferenceDB> fileRefList = getCon().Query<FileReferenceDB>("select * from FileReferenceDB  where haveFile=1");
            for (int i = 0; i < fileRefList.Count; i++)
            {
                // File.Delete does not throw for a file that is already gone, so a file removed by
                // other means does not stop the loop; a missing directory does throw.
                File.Delete(Path.Combine(Global.dataDirectory, fileRefList[i].fileName));
            }

        }

        /// <summary>
        /// Brings the file up to schema version 55 by running, in order, every migration step from
        /// its stored version upward. Each step tests for one exact version, applies its changes,
        /// then saves the next version, so the steps chain: a file at version 3 runs 3→4, 4→5 and
        /// so on through 54→55 in one call. An uncaught exception leaves the method with the
        /// version at the failing step's start, while earlier steps stay saved. New steps go at the
        /// end and must raise the version that createTables writes.
        /// </summary>
        public void updateTables()
        {
            // Closing first drops any connection opened on the file before copyDatabase replaced
            // it, so the checks below read the new file.
            DatabaseWrapper_Controller.CloseConnection(DBPath());
            DatabaseWrapper conn = getCon();
            // A file with no version table is treated as version 0, so the first step runs.
            if (!conn.TableExists("DatabaseVersionDB"))
            {
                if (Global.Flags.InDepthSQLiteDebug)
                {
                    System.Console.WriteLine("updateTables, databaseversiontableexists==false");
                }
                // A failure here is only logged; GetDatabaseVersion then finds no row, while the
                // checks below expect one to be present.
                if (!createDatabaseVersionTable(conn, 0))
                {
                    Global.Logger?.LogInformation("createDatabaseVersionTable returned false");
                }
            }

            // The same object is changed and saved after every step, so its databaseVersion field
            // is both the running state of the chain and the stored value.
            DatabaseVersionDB databaseVersionDB = GetDatabaseVersion(conn);
            //Version 1->2
            if (databaseVersionDB.databaseVersion == 0 || databaseVersionDB.databaseVersion == 1)
            {
                // Versions 0 and 1 share one step. Missing tables are created, and their server
                // data is requested by inserting TableDataRequestDB rows directly, which leaves
                // queueSeq unset; AddTableDownloadRequest later reads an unset or unparseable
                // queueSeq as 0.
                Global.Logger?.LogError("Updating Database to V2");
                if (!conn.TableExists("TableDataRequestDB"))
                {
                    conn.CreateTableWithLogging<TableDataRequestDB>();
                }
                if (!conn.TableExists("FieldWorkOrderPriorityDB"))
                {
                    conn.CreateTableWithLogging<FieldWorkOrderPriorityDB>();
                }
                // This request is inserted whether or not the priority table was just created,
                // unlike the three below, which are queued only together with their new table.
                TableDataRequestDB tableDataRequestDB = new TableDataRequestDB();
                tableDataRequestDB.objectType = "fieldworkorderpriority";
                conn.Insert<TableDataRequestDB>(tableDataRequestDB);

                if (!conn.TableExists("FieldWorkOrderHarvestDB"))
                {
                    conn.CreateTableWithLogging<FieldWorkOrderHarvestDB>();
                    TableDataRequestDB tableDataRequestDB2 = new TableDataRequestDB();
                    tableDataRequestDB2.objectType = "fieldworkorderharvest";
                    conn.Insert<TableDataRequestDB>(tableDataRequestDB2);
                }

                if (!conn.TableExists("FieldOperationHarvestDB"))
                {
                    conn.CreateTableWithLogging<FieldOperationHarvestDB>();
                    TableDataRequestDB tableDataRequestDB3 = new TableDataRequestDB();
                    tableDataRequestDB3.objectType = "fieldoperationharvest";
                    conn.Insert<TableDataRequestDB>(tableDataRequestDB3);
                }

                if (!conn.TableExists("UserNoteDB"))
                {
                    conn.CreateTableWithLogging<UserNoteDB>();
                    TableDataRequestDB tableDataRequestDB4 = new TableDataRequestDB();
                    tableDataRequestDB4.objectType = "usernote";
                    conn.Insert<TableDataRequestDB>(tableDataRequestDB4);
                }

                // The columns are added without a declared type, and the UPDATE right after turns
                // their NULLs into empty strings for rows already present; the request then queues
                // cropplantingyield for download again.
                if (conn.TableExists("CropPlantingYieldDB"))
                {
                    conn.Execute("ALTER TABLE CropPlantingYieldDB ADD COLUMN bushelWeight");
                    conn.Execute("ALTER TABLE CropPlantingYieldDB ADD COLUMN bushelWeightUnit");
                    conn.Execute("ALTER TABLE CropPlantingYieldDB ADD COLUMN dockage");
                    conn.Execute("ALTER TABLE CropPlantingYieldDB ADD COLUMN percentGreen");
                    conn.Execute("ALTER TABLE CropPlantingYieldDB ADD COLUMN percentFusarium");
                    conn.Execute("ALTER TABLE CropPlantingYieldDB ADD COLUMN totalQuantity");
                    conn.Execute("ALTER TABLE CropPlantingYieldDB ADD COLUMN totalQuantityUnit");
                    // Query is used here only to run the UPDATE; the returned list is not read.
                    // Later steps use the same pattern, with various row types as the generic
                    // argument.
                    conn.Query<CropPlantingYieldDB>("UPDATE CropPlantingYieldDB SET bushelWeight='',bushelWeightUnit='',dockage='',percentGreen='',percentFusarium='',totalQuantity='',totalQuantityUnit=''");

                    Global.Logger?.LogError("Updated CropPlantingYieldDB Table, Added Columns");

                    TableDataRequestDB tableDataRequestDBCropPlantingYield = new TableDataRequestDB();
                    tableDataRequestDBCropPlantingYield.objectType = "cropplantingyield";
                    conn.Insert<TableDataRequestDB>(tableDataRequestDBCropPlantingYield);

                }

                // Saving the version right after the step means that a failure in a later step
                // does not repeat this one on the next call.
                databaseVersionDB.databaseVersion = 2;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }
            //Version 2->3
            if (databaseVersionDB.databaseVersion == 2)
            {
                Global.Logger?.LogError("Updating Database to V3");
                // Existing queue rows get 0 in both new columns rather than NULL, because
                // getUploadObjects selects uploadSucceeded=0 and a NULL never matches, which would
                // hide those uploads.
                if (conn.TableExists("UploadQueueDB"))
                {
                    conn.Execute("ALTER TABLE UploadQueueDB ADD COLUMN uploadSucceeded integer");
                    conn.Execute("ALTER TABLE UploadQueueDB ADD COLUMN numberOfAttempts integer");

                    conn.Query<CropPlantingYieldDB>("UPDATE UploadQueueDB SET uploadSucceeded=0,numberOfAttempts=0");
                    Global.Logger?.LogError("Updated UploadQueueDB Table, Added Columns");
                }
                databaseVersionDB.databaseVersion = 3;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }
            //Version 3->4
            if (databaseVersionDB.databaseVersion == 3)
            {
                Global.Logger?.LogError("Updating Database to V4");
                if (conn.TableExists("DeviceDB"))
                {
                    // The general-information sync time starts as a copy of lastSyncTime, so
                    // existing devices resume general data from their last sync point instead of
                    // from 0.
                    conn.Execute("ALTER TABLE DeviceDB ADD COLUMN lastSyncTimeGeneralInformation TEXT");
                    conn.Query<DeviceDB>("UPDATE DeviceDB SET lastSyncTimeGeneralInformation=lastSyncTime");
                    Global.Logger?.LogError("Updated DeviceDB Table, Added Column -> lastSyncTimeGeneralInformation");
                }
                databaseVersionDB.databaseVersion = 4;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            //Version 4->5
            if (databaseVersionDB.databaseVersion == 4)
            {
                // The whole group of crop-health and weed tables is created and requested only
                // when CropDevelopmentStageDB is missing. That one table stands for the group, so
                // a file that already has it is treated as having all of them.
                if (!conn.TableExists("CropDevelopmentStageDB"))
                {
                    conn.CreateTableWithLogging<CropDevelopmentStageDB>();
                    AddTableDownloadRequest(conn, "cropdevelopmentstage");

                    conn.CreateTableWithLogging<CropDiseaseDB>();
                    AddTableDownloadRequest(conn, "cropdisease");

                    conn.CreateTableWithLogging<CropDiseaseSeverityDB>();
                    AddTableDownloadRequest(conn, "cropdiseaseseverity");

                    conn.CreateTableWithLogging<CropHealthDB>();
                    AddTableDownloadRequest(conn, "crophealth");

                    conn.CreateTableWithLogging<CropHealthObservationDetailDB>();
                    AddTableDownloadRequest(conn, "crophealthobservationdetail");

                    conn.CreateTableWithLogging<CropInsectDB>();
                    AddTableDownloadRequest(conn, "cropinsect");

                    conn.CreateTableWithLogging<CropInsectSeverityDB>();
                    AddTableDownloadRequest(conn, "cropinsectseverity");

                    conn.CreateTableWithLogging<CropStageDB>();
                    AddTableDownloadRequest(conn, "cropstage");

                    conn.CreateTableWithLogging<DiseaseObservationDetailDB>();
                    AddTableDownloadRequest(conn, "diseaseobservationdetail");

                    conn.CreateTableWithLogging<InsectObservationDetailDB>();
                    AddTableDownloadRequest(conn, "insectobservationdetail");

                    conn.CreateTableWithLogging<OverallRatingDB>();
                    AddTableDownloadRequest(conn, "overallrating");

                    conn.CreateTableWithLogging<WeedDB>();
                    AddTableDownloadRequest(conn, "weed");

                    conn.CreateTableWithLogging<WeedDistributionDB>();
                    AddTableDownloadRequest(conn, "weeddistribution");

                    conn.CreateTableWithLogging<WeedObservationDB>();
                    AddTableDownloadRequest(conn, "weedobservation");

                    conn.CreateTableWithLogging<WeedObservationDetailDB>();
                    AddTableDownloadRequest(conn, "weedobservationdetail");

                    conn.CreateTableWithLogging<WeedObservationRequestDB>();
                    AddTableDownloadRequest(conn, "weedobservationrequest");

                    conn.CreateTableWithLogging<WeedObservationCropStageDB>();
                    AddTableDownloadRequest(conn, "weedobservationcropstage");

                    conn.CreateTableWithLogging<WeedSeverityDB>();
                    AddTableDownloadRequest(conn, "weedseverity");

                    conn.CreateTableWithLogging<WeedStageDB>();
                    AddTableDownloadRequest(conn, "weedstage");

                    conn.CreateTableWithLogging<WeedTypeDB>();
                    AddTableDownloadRequest(conn, "weedtype");

                }

                databaseVersionDB.databaseVersion = 5;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            //Version 5->6
            if (databaseVersionDB.databaseVersion == 5)
            {
                // This is the same index set as createTables. None of these statements uses IF NOT
                // EXISTS, so a file at version 5 that already has any of these index names throws
                // here and stays at 5.
                conn.Execute("CREATE INDEX fieldoperationdb_index1 ON FieldOperationDB (fieldWorkOrderID);");
                conn.Execute("CREATE INDEX fieldoperationdb_index2 ON FieldOperationDB (endTimeStamp);");
                conn.Execute("CREATE INDEX fieldworkorderdb_index1 ON FieldWorkOrderDB (fieldWorkOrderID);");
                conn.Execute("CREATE INDEX fieldworkorderdb_index2 ON FieldWorkOrderDB (fieldWorkOrderID,CompletedWithChanges,Completed);");
                conn.Execute("CREATE INDEX fieldworkorderdb_index3 ON FieldWorkOrderDB (cropPlantingID, isSeedWorkOrder);");
                conn.Execute("CREATE INDEX cropplantingdb_index1 ON CropPlantingDB (farmID);");
                conn.Execute("CREATE INDEX cropplantingdb_index2 ON CropPlantingDB ( farmID,cropPlantingID);");
                conn.Execute("CREATE INDEX cropplantingdb_index3 ON CropPlantingDB ( cropPlantingID);");
                conn.Execute("CREATE INDEX cropplantingvarietydb_index1 ON CropPlantingVarietyDB (cropPlantingID);");
                conn.Execute("CREATE INDEX fieldworkorderseedratedb_index1 ON FieldWorkOrderSeedRateDB ( fieldWorkOrderID);");
                conn.Execute("CREATE INDEX fieldworkorderfertilizerdb_index1 ON FieldWorkOrderFertilizerDB ( fieldWorkOrderID);");
                conn.Execute("CREATE INDEX fieldworkorderblenddb_index1 ON FieldWorkOrderBlendDB ( fieldWorkOrderID);");
                conn.Execute("CREATE INDEX fieldworkorderfieldworkdb_index1 ON FieldWorkOrderFieldWorkDB ( fieldWorkOrderID);");
                conn.Execute("CREATE INDEX fieldworkorderproductdb_index1 ON FieldWorkOrderProductDB ( fieldWorkOrderID);");
                conn.Execute("CREATE INDEX fieldoperationseedratedb_index1 ON FieldOperationSeedRateDB ( fieldOperationID);");
                conn.Execute("CREATE INDEX fieldoperationfertilizerdb_index1 ON FieldOperationFertilizerDB ( fieldOperationID);");
                conn.Execute("CREATE INDEX fieldoperationblenddb_index1 ON FieldOperationBlendDB ( fieldOperationID);");
                conn.Execute("CREATE INDEX fieldoperationfieldworkdb_index1 ON FieldOperationFieldWorkDB ( fieldOperationID);");
                conn.Execute("CREATE INDEX fieldoperationproductdb_index1 ON FieldOperationProductDB ( fieldOperationID);");

                databaseVersionDB.databaseVersion = 6;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            //V6->7
            if (databaseVersionDB.databaseVersion == 6)
            {

                // From here on, each table a step creates is paired with a download request for
                // its object type, so the next sync fetches that table's rows from the server.
                conn.CreateTableWithLogging<NoteFileDB>();
                AddTableDownloadRequest(conn, "notefile");

                databaseVersionDB.databaseVersion = 7;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            //V7->8
            if (databaseVersionDB.databaseVersion == 7)
            {

                conn.CreateTableWithLogging<ZoneConfigDB>();
                AddTableDownloadRequest(conn, "zoneconfig");

                conn.CreateTableWithLogging<CropZoneConfigDB>();
                AddTableDownloadRequest(conn, "cropzoneconfig");

                conn.CreateTableWithLogging<CropVarietyZoneConfigDB>();
                AddTableDownloadRequest(conn, "cropvarietyzoneconfig");

                conn.CreateTableWithLogging<WeedZoneConfigDB>();
                AddTableDownloadRequest(conn, "weeedzoneconfig");

                conn.CreateTableWithLogging<HerbicideZoneConfigDB>();
                AddTableDownloadRequest(conn, "herbicidezoneconfig");

                conn.CreateTableWithLogging<FarmZoneConfigDB>();
                AddTableDownloadRequest(conn, "farmzoneconfig");

                conn.CreateTableWithLogging<SoilTestDB>();
                AddTableDownloadRequest(conn, "soiltest");

                conn.CreateTableWithLogging<TissueTestDB>();
                AddTableDownloadRequest(conn, "tissuetest");

                conn.CreateTableWithLogging<SoilTestSampleNameDB>();
                AddTableDownloadRequest(conn, "soiltestsamplename");

                conn.CreateTableWithLogging<TissueTestSampleNameDB>();
                AddTableDownloadRequest(conn, "tissuetestsamplename");

                conn.CreateTableWithLogging<SoilTestFieldAreaDB>();
                AddTableDownloadRequest(conn, "soiltestfieldarea");

                conn.CreateTableWithLogging<TissueTestFieldAreaDB>();
                AddTableDownloadRequest(conn, "tissuetestfieldarea");

                databaseVersionDB.databaseVersion = 8;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }
            //V8->9
            if (databaseVersionDB.databaseVersion == 8)
            {
                // Three equipment reference tables, each created and then requested under its
                // lower-case object type.
                conn.CreateTableWithLogging<EquipmentTypeDB>();
                AddTableDownloadRequest(conn, "equipmenttype");
                conn.CreateTableWithLogging<EquipmentManufacturerDB>();
                AddTableDownloadRequest(conn, "equipmentmanufacturer");
                conn.CreateTableWithLogging<PartCategoryDB>();
                AddTableDownloadRequest(conn, "partcategory");
                databaseVersionDB.databaseVersion = 9;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            //V9->10 -- New FieldWorkTpes ---
            if (databaseVersionDB.databaseVersion == 9)
            {
                // No schema change at this step: the fieldworktype request only makes the next
                // sync download that table again.
                AddTableDownloadRequest(conn, "fieldworktype");
                databaseVersionDB.databaseVersion = 10;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            //V10->11
            if (databaseVersionDB.databaseVersion == 10)
            {
                // ReleaseNoteDB is created without a download request, unlike most tables added by
                // later steps.
                conn.CreateTableWithLogging<ReleaseNoteDB>();
                databaseVersionDB.databaseVersion = 11;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            //V11->12
            if (databaseVersionDB.databaseVersion == 11)
            {
                //FarmDB Fields
                conn.Execute("ALTER TABLE FarmDB ADD COLUMN fileSyncDirectoryName TEXT");
                // Each FarmDB column added in this step is filled for existing rows right after,
                // so old rows read '' or 0 instead of NULL. The four requests at the end download
                // farms, weeds, crops and herbicides again.
                conn.Execute("ALTER TABLE FarmDB ADD COLUMN testFarm integer");
                conn.Execute("ALTER TABLE FarmDB ADD COLUMN country TEXT");
                conn.Execute("ALTER TABLE FarmDB ADD COLUMN province TEXT");
                conn.Execute("ALTER TABLE FarmDB ADD COLUMN city TEXT");
                conn.Execute("ALTER TABLE FarmDB ADD COLUMN listInDirectory integer");
                conn.Execute("ALTER TABLE FarmDB ADD COLUMN utmZone TEXT");
                conn.Query<FarmDB>("UPDATE FarmDB SET fileSyncDirectoryName=''");
                conn.Query<FarmDB>("UPDATE FarmDB SET testFarm=0");
                conn.Query<FarmDB>("UPDATE FarmDB SET country=''");
                conn.Query<FarmDB>("UPDATE FarmDB SET province=''");
                conn.Query<FarmDB>("UPDATE FarmDB SET city=''");
                conn.Query<FarmDB>("UPDATE FarmDB SET listInDirectory=0");
                conn.Query<FarmDB>("UPDATE FarmDB SET utmZone=''");
                //CropDB add Country Field
                conn.Execute("ALTER TABLE CropDB ADD COLUMN country TEXT");
                conn.Query<CropDB>("UPDATE CropDB SET country=''");
                //WeedDB add Country Field
                conn.Execute("ALTER TABLE WeedDB ADD COLUMN country TEXT");
                conn.Query<WeedDB>("UPDATE WeedDB SET country=''");
                //HerbicideDB add Country Field
                conn.Execute("ALTER TABLE HerbicideDB ADD COLUMN country TEXT");
                conn.Query<WeedDB>("UPDATE HerbicideDB SET country=''");

                // The same object type may be requested by several steps; AddTableDownloadRequest
                // replaces the earlier row, so a file that passes through many steps still holds
                // one request per type.
                AddTableDownloadRequest(conn, "farm");
                AddTableDownloadRequest(conn, "weed");
                AddTableDownloadRequest(conn, "crop");
                AddTableDownloadRequest(conn, "herbicide");

                databaseVersionDB.databaseVersion = 12;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            //V12->13
            if (databaseVersionDB.databaseVersion == 12)
            {
                //EquipmentDB
                conn.CreateTableWithLogging<EquipmentDB>();
                // EquipmentDB and FarmEquipmentDB are each created and requested separately.
                AddTableDownloadRequest(conn, "equipment");

                //FarmEquipmentDB
                conn.CreateTableWithLogging<FarmEquipmentDB>();
                AddTableDownloadRequest(conn, "farmequipment");

                databaseVersionDB.databaseVersion = 13;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            // Set only when the 13→14 step runs in this same call. The 14→15 step reads it so that
            // equipmentfuel and equipmentmaintenance are not queued a second time.
            bool SkipTestForDBVersion14 = false;
            //V13->14
            if (databaseVersionDB.databaseVersion == 13)
            {
                //EquipmentFuelDB
                conn.CreateTableWithLogging<EquipmentFuelDB>();
                // Both equipment detail tables are created here and requested right away.
                AddTableDownloadRequest(conn, "equipmentfuel");

                //EquipmentMaintenanceDB
                conn.CreateTableWithLogging<EquipmentMaintenanceDB>();
                AddTableDownloadRequest(conn, "equipmentmaintenance");

                databaseVersionDB.databaseVersion = 14;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
                SkipTestForDBVersion14 = true;
            }

            //V14->15
            if (databaseVersionDB.databaseVersion == 14)
            {
                //EquipmentFuelDB
                if (!SkipTestForDBVersion14)
                {
                    // Reached only by a file that was already at 14 when the call began, so its
                    // two equipment tables are requested here; a file passing through 13→14 in
                    // this call got the same requests just before.
                    AddTableDownloadRequest(conn, "equipmentfuel");
                    //EquipmentMaintenanceDB
                    AddTableDownloadRequest(conn, "equipmentmaintenance");
                }

                databaseVersionDB.databaseVersion = 15;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            //V15->16
            if (databaseVersionDB.databaseVersion == 15)
            {
                //CompanyDB
                conn.CreateTableWithLogging<CompanyDB>();
                // CompanyDB is new at this step. The three FieldDB columns are added without
                // default values, so existing fields keep NULL in them, and the field request
                // downloads fields again.
                AddTableDownloadRequest(conn, "company");

                //FieldDB
                conn.Execute("ALTER TABLE FieldDB ADD COLUMN fileSyncDirectoryName TEXT");
                conn.Execute("ALTER TABLE FieldDB ADD COLUMN vrWarnings TEXT");
                conn.Execute("ALTER TABLE FieldDB ADD COLUMN testField integer");
                AddTableDownloadRequest(conn, "field");

                databaseVersionDB.databaseVersion = 16;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            //V16->17
            if (databaseVersionDB.databaseVersion == 16)
            {
                //GPSLocationDB
                conn.CreateTableWithLogging<GPSLocationDB>();
                // GPSLocationDB is created and requested; the next two steps request it again.
                AddTableDownloadRequest(conn, "gpslocation");

                databaseVersionDB.databaseVersion = 17;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            //V17->18
            if (databaseVersionDB.databaseVersion == 17)
            {
                //Set DateCreated Tick value
                DateTime utcNow = DateTime.UtcNow;
                // Every GPSLocationDB row gets the same dateCreated: the current UTC time as a
                // tick count written with the invariant culture, so the digits do not depend on
                // the device locale.
                conn.Query<GPSLocationDB>($"UPDATE GPSLocationDB SET dateCreated='{utcNow.Ticks.ToString(CultureInfo.InvariantCulture)}'");
                AddTableDownloadRequest(conn, "gpslocation");

                databaseVersionDB.databaseVersion = 18;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            //V18->19
            if (databaseVersionDB.databaseVersion == 18)
            {
                // This step, like several later ones, only queues a download again. It changes no
                // schema but still has its own version, so each file receives the request once.
                AddTableDownloadRequest(conn, "gpslocation");
                databaseVersionDB.databaseVersion = 19;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            //V19->20
            if (databaseVersionDB.databaseVersion == 19)
            {
                // plantStands is filled with '' for existing crops before crops are requested
                // again, and FarmSeedRateCalcDB is added in the same step.
                conn.Execute("ALTER TABLE CropDB ADD COLUMN plantStands TEXT");
                conn.Query<CropDB>("UPDATE CropDB SET plantStands=''");
                AddTableDownloadRequest(conn, "crop");

                //FarmSeedRateCalcDB
                conn.CreateTableWithLogging<FarmSeedRateCalcDB>();
                AddTableDownloadRequest(conn, "farmseedratecalc");

                databaseVersionDB.databaseVersion = 20;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            //V20->21
            if (databaseVersionDB.databaseVersion == 20)
            {
                // defaultNewJobsToComplete starts at 0 for every existing user row; no download is
                // requested.
                conn.Execute("ALTER TABLE UserDB ADD COLUMN defaultNewJobsToComplete integer");
                conn.Query<CropDB>("UPDATE UserDB SET defaultNewJobsToComplete=0");

                databaseVersionDB.databaseVersion = 21;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            //V21->22
            if (databaseVersionDB.databaseVersion == 21)
            {
                // Three new observation and severity tables, each created and then requested.
                conn.CreateTableWithLogging<PlantStandObservationDB>();
                AddTableDownloadRequest(conn, "plantstandobservation"); 

                conn.CreateTableWithLogging<InsectSeverityDB>();
                AddTableDownloadRequest(conn, "insectseverity");

                conn.CreateTableWithLogging<DiseaseSeverityDB>();
                AddTableDownloadRequest(conn, "diseaseseverity");

                databaseVersionDB.databaseVersion = 22;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            // Versions 22, 23 and 24 all land on 25. Only 22 creates FieldVRDefaultsDB; files at
            // 23 or 24 are taken to have the table already and only get the download request.
            // Because of the else-if chain, at most one of the three branches runs, and a file at
            // 22 never passes through 23 or 24.
            if (databaseVersionDB.databaseVersion == 22)
            {
                conn.CreateTableWithLogging<FieldVRDefaultsDB>();
                AddTableDownloadRequest(conn, "fieldvrdefault");

                databaseVersionDB.databaseVersion = 25;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }
            else if (databaseVersionDB.databaseVersion == 23)
            {
                // A file stored at 23 needs only the request before joining 25.
                AddTableDownloadRequest(conn, "fieldvrdefault");

                databaseVersionDB.databaseVersion = 25;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }
            else if (databaseVersionDB.databaseVersion == 24)
            {
                AddTableDownloadRequest(conn, "fieldvrdefault");

                databaseVersionDB.databaseVersion = 25;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            // VRZoneObservationDB gets its new table, and plantstandobservation is requested again
            // alongside it.
            if (databaseVersionDB.databaseVersion == 25)
            {
                conn.CreateTableWithLogging<VRZoneObservationDB>();
                AddTableDownloadRequest(conn, "vrzoneobservation");
                AddTableDownloadRequest(conn, "plantstandobservation");

                databaseVersionDB.databaseVersion = 26;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            if (databaseVersionDB.databaseVersion == 26)
            {
                // automaticFileDownload starts at 0 for existing user rows.
                conn.Execute("ALTER TABLE UserDB ADD COLUMN automaticFileDownload integer");
                conn.Query<CropDB>("UPDATE UserDB SET automaticFileDownload=0");

                databaseVersionDB.databaseVersion = 27;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            if (databaseVersionDB.databaseVersion == 27)
            {
                // newlyCreated starts at 0 for every existing file reference; no download is
                // requested.
                conn.Execute("ALTER TABLE FileReferenceDB ADD COLUMN newlyCreated integer");
                conn.Query<CropDB>("UPDATE FileReferenceDB SET newlyCreated=0");

                databaseVersionDB.databaseVersion = 28;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            if (databaseVersionDB.databaseVersion == 28)
            {
                //FieldDB.soilSurveyPolygonID
                conn.Execute("ALTER TABLE FieldDB ADD COLUMN soilSurveyPolygonID integer");
                // soilSurveyPolygonID gets 0 and landForms gets '' on existing fields in one
                // UPDATE before fields are requested again. SoilSurveyPolygonCacheDB is created
                // without a download request.
                conn.Execute("ALTER TABLE FieldDB ADD COLUMN landForms Text");
                conn.Query<FieldDB>("UPDATE FieldDB SET soilSurveyPolygonID=0, landForms=''");
                AddTableDownloadRequest(conn, "field");
                //SoilSurveyPolygonCacheDB
                conn.CreateTableWithLogging<SoilSurveyPolygonCacheDB>();

                databaseVersionDB.databaseVersion = 29;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            // Map3DDB is created here, and the version jumps straight from 29 to 31. A file coming
            // from 29 therefore never runs the 30 step below, which only adds columns to a Map3DDB
            // that is already present.
            if (databaseVersionDB.databaseVersion == 29)
            {
                //Map3DDB
                conn.CreateTableWithLogging<Map3DDB>();
                AddTableDownloadRequest(conn, "map3d");

                databaseVersionDB.databaseVersion = 31;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            //Some peoples, testflight database was at 30 eventho here it said 29
            if (databaseVersionDB.databaseVersion == 30)
            {
                //Map3DDB
                conn.Execute("ALTER TABLE Map3DDB ADD COLUMN direction integer");
                // Only a file stored at exactly 30 reaches this step. It adds the newer Map3DDB
                // columns, fills them for existing rows, and rejoins the chain at 31.
                conn.Execute("ALTER TABLE Map3DDB ADD COLUMN legendFileReferenceID1 Text");
                conn.Execute("ALTER TABLE Map3DDB ADD COLUMN legendFileReferenceID2 Text");
                conn.Execute("ALTER TABLE Map3DDB ADD COLUMN legendFileReferenceID3 Text");
                conn.Execute("ALTER TABLE Map3DDB ADD COLUMN legendFileReferenceID4 Text");
                conn.Execute("ALTER TABLE Map3DDB ADD COLUMN fileReferenceID4 Text");
                conn.Execute("ALTER TABLE Map3DDB ADD COLUMN mapCaption4 Text");
                conn.Execute("ALTER TABLE Map3DDB ADD COLUMN mapType4 Text");
                // The five reference id columns are bound through ? parameters to the empty GUID
                // as text, while the caption and type columns get ''.
                conn.Query<Map3DDB>("UPDATE Map3DDB SET direction=0, legendFileReferenceID1=?, legendFileReferenceID2=?, legendFileReferenceID3=?, legendFileReferenceID4=?, fileReferenceID4=?, mapCaption4='', mapType4=''", Guid.Empty.ToString(), Guid.Empty.ToString(), Guid.Empty.ToString(), Guid.Empty.ToString(), Guid.Empty.ToString());
                AddTableDownloadRequest(conn, "map3d");

                databaseVersionDB.databaseVersion = 31;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            // A soiltest request only; the version still moves up by one.
            if (databaseVersionDB.databaseVersion == 31)
            {
                AddTableDownloadRequest(conn, "soiltest");

                databaseVersionDB.databaseVersion = 32;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            if (databaseVersionDB.databaseVersion == 32)
            {
                // Asks for fourteen object types again in one step, each at the default queueSeq.
                AddTableDownloadRequest(conn, "crophealthobservationdetail");
                AddTableDownloadRequest(conn, "cropplanting");
                AddTableDownloadRequest(conn, "diseaseobservationdetail");
                AddTableDownloadRequest(conn, "equipmentfuel");
                AddTableDownloadRequest(conn, "equipmentmaintenance");
                AddTableDownloadRequest(conn, "fieldmap");
                AddTableDownloadRequest(conn, "fieldoperation");
                AddTableDownloadRequest(conn, "fieldworkorder");
                AddTableDownloadRequest(conn, "insectobservationdetail");
                AddTableDownloadRequest(conn, "note");
                AddTableDownloadRequest(conn, "tissuetest");
                AddTableDownloadRequest(conn, "usernote");
                AddTableDownloadRequest(conn, "weedobservation");
                AddTableDownloadRequest(conn, "weedobservationdetail");

                databaseVersionDB.databaseVersion = 33;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            if (databaseVersionDB.databaseVersion == 33)
            {
                // The new UserDB token column starts as '' for existing users; no download is
                // requested.
                conn.Execute("ALTER TABLE UserDB ADD COLUMN firebaseToken Text");
                conn.Query<UserDB>("UPDATE UserDB SET firebaseToken=''");

                databaseVersionDB.databaseVersion = 34;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            if (databaseVersionDB.databaseVersion == 34)
            {
                //ProductMixDB
                conn.CreateTableWithLogging<ProductMixDB>();

                //ProductMixProductDB
                conn.CreateTableWithLogging<ProductMixProductDB>();

                // Both product-mix tables are created before either is requested.
                AddTableDownloadRequest(conn, "productmix");
                AddTableDownloadRequest(conn, "productmixproduct");

                databaseVersionDB.databaseVersion = 35;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            // The messaging tables and the single settings row are added here the same way
            // createTables adds them. No download request is queued, and messaging state starts
            // from tick 0.
            if (databaseVersionDB.databaseVersion == 35)
            {
                //Conversations & Messaging
                conn.CreateTableWithLogging<ConversationDB>();
                conn.CreateTableWithLogging<ConversationUnsentDB>();
                conn.CreateTableWithLogging<ConversationPostDB>();
                conn.CreateTableWithLogging<ConversationShareDB>();
                conn.CreateTableWithLogging<ConversationTagDB>();
                conn.CreateTableWithLogging<ConversationUserDB>();
                conn.CreateTableWithLogging<MessagingSettingsDB>();
                conn.Execute("INSERT INTO MessagingSettingsDB" +
                    "(messagingSettingID,getConversationsTicks,getPostsTicks) " +
                    "VALUES(1,0,0);");

                databaseVersionDB.databaseVersion = 36;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            if (databaseVersionDB.databaseVersion == 36)
            {
                // TaggedPointDB is created and requested in the usual pairing.
                conn.CreateTableWithLogging<TaggedPointDB>();
                AddTableDownloadRequest(conn, "taggedpoint");

                databaseVersionDB.databaseVersion = 37;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }
            //v37->38
            if (databaseVersionDB.databaseVersion == 37)
            {
                // Seven text columns for plant-stand counts are added and set to '' in one UPDATE
                // for existing observations; no download is requested at this step.
                conn.Execute("ALTER TABLE PlantStandObservationDB ADD COLUMN plantStandCountsZone1 Text");
                conn.Execute("ALTER TABLE PlantStandObservationDB ADD COLUMN plantStandCountsZone2 Text");
                conn.Execute("ALTER TABLE PlantStandObservationDB ADD COLUMN plantStandCountsZone3 Text");
                conn.Execute("ALTER TABLE PlantStandObservationDB ADD COLUMN plantStandCountsZone4 Text");
                conn.Execute("ALTER TABLE PlantStandObservationDB ADD COLUMN plantStandCountsZone5 Text");
                conn.Execute("ALTER TABLE PlantStandObservationDB ADD COLUMN rowSpacing Text");
                conn.Execute("ALTER TABLE PlantStandObservationDB ADD COLUMN plantStandCountLength Text");
                conn.Query<PlantStandObservationDB>("UPDATE PlantStandObservationDB SET plantStandCountsZone1='',plantStandCountsZone2='',plantStandCountsZone3='',plantStandCountsZone4='',plantStandCountsZone5='',rowSpacing='',plantStandCountLength=''");

                databaseVersionDB.databaseVersion = 38;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }
            //Version 38->39
            if (databaseVersionDB.databaseVersion == 38)
            {
                // New table, created and requested.
                conn.CreateTableWithLogging<CompanyFarmSoilSamplingNoteDB>();
                AddTableDownloadRequest(conn, "companyfarmsoilsamplingnote");

                databaseVersionDB.databaseVersion = 39;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }
            //Version 39->40
            if (databaseVersionDB.databaseVersion == 39)
            {
                // Another new table, created and requested.
                conn.CreateTableWithLogging<FieldWorkOrderSoilTestDB>();
                AddTableDownloadRequest(conn, "fieldworkordersoiltest");

                databaseVersionDB.databaseVersion = 40;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }
            //Version 40->41
            if (databaseVersionDB.databaseVersion == 40)
            {
                // Six FieldWorkOrderDB columns: the two flags start at 0, the text columns at '',
                // and the two id columns at the empty GUID as text.
                conn.Execute("ALTER TABLE FieldWorkOrderDB ADD COLUMN isMappingWorkOrder integer");
                conn.Execute("ALTER TABLE FieldWorkOrderDB ADD COLUMN isReportingWorkOrder integer");
                conn.Execute("ALTER TABLE FieldWorkOrderDB ADD COLUMN season Text");
                conn.Execute("ALTER TABLE FieldWorkOrderDB ADD COLUMN workOrderSubType Text");
                conn.Execute("ALTER TABLE FieldWorkOrderDB ADD COLUMN companyID Text");
                conn.Execute("ALTER TABLE FieldWorkOrderDB ADD COLUMN workOrderSubTypeID1 Text");
                conn.Query<FieldWorkOrderDB>("UPDATE FieldWorkOrderDB SET isMappingWorkOrder=0,isReportingWorkOrder=0,season='',workOrderSubType='',companyID=?,workOrderSubTypeID1=?", Guid.Empty.ToString(), Guid.Empty.ToString());
                // Passes queueSeq 46498503 instead of 0. AddTableDownloadRequest keeps the lower
                // of this and any existing fieldworkorder request, so an existing request at 120
                // stays at 120, while with none the new row stores 46498503.
                AddTableDownloadRequest(conn, "fieldworkorder", "46498503");

                databaseVersionDB.databaseVersion = 41;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }
            //Version 41->42
            if (databaseVersionDB.databaseVersion == 41)
            {
                // New table, created and requested.
                conn.CreateTableWithLogging<CompanySoilSamplePackageDB>();
                AddTableDownloadRequest(conn, "companysoilsamplepackage");

                databaseVersionDB.databaseVersion = 42;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }
            //Version 42->43
            if (databaseVersionDB.databaseVersion == 42)
            {
                // FieldRegionDB is created and requested here, and the next step requests it once
                // more.
                conn.CreateTableWithLogging<FieldRegionDB>();
                AddTableDownloadRequest(conn, "fieldregion");

                databaseVersionDB.databaseVersion = 43;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }
            //Version 43->44
            if (databaseVersionDB.databaseVersion == 43)
            {
                // fieldregion is requested a second time at 43→44, after 42→43 created the table
                // and requested it.
                AddTableDownloadRequest(conn, "fieldregion");

                databaseVersionDB.databaseVersion = 44;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }
            //Version 44->45
            if (databaseVersionDB.databaseVersion == 44)
            {
                // Thirty-three SoilTestDB columns are added. The UPDATE below sets all of them to
                // '' for existing rows except soilTestImportID, which is bound to Guid.Empty
                // itself rather than its string form.
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN no3_0_6 Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN no3_6_24 Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN total_n Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN vast Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN slan Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN excesslime Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN ph_subsoil Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN solvita Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN h2o_nitrate Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN h2o_ammoniacal Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN cn_ratio Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN organic_n_weon Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN inorganic_n Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN macweon Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN weoc Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN total_est_n_release Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN total_p_h3a Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN inorganic_p_h3a Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN organic_p_h3a Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN available_p2o5 Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN k_h3a Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN ca_h3a Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN ca_sat Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN fe_h3a Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN al_h3a Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN fe_and_al_factor Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN cropStage Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN zoneID Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN layerID Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN sampleID Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN testPackage Text");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN soilTestImportID GUID");
                conn.Execute("ALTER TABLE SoilTestDB ADD COLUMN resultJson Text");

                conn.Query<FieldWorkOrderDB>("UPDATE SoilTestDB SET no3_0_6='',no3_6_24='',total_n='',vast='',slan='',excesslime='',ph_subsoil='',solvita='',h2o_nitrate='',h2o_ammoniacal='' ,cn_ratio='',organic_n_weon='',inorganic_n='',macweon='',weoc='',total_est_n_release='',total_p_h3a='',inorganic_p_h3a='',organic_p_h3a='',available_p2o5='',k_h3a='',ca_h3a='',ca_sat='',fe_h3a='',al_h3a='',fe_and_al_factor='',cropStage='',zoneID='',layerID='',sampleID='',testPackage='',soilTestImportID=?, resultJson=''", Guid.Empty);
                // soiltest is requested with queueSeq 78709090; as with the other fixed values, a
                // lower existing request keeps its own value.
                AddTableDownloadRequest(conn, "soiltest", "78709090");

                databaseVersionDB.databaseVersion = 45;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }
            //Version 45->46
            if (databaseVersionDB.databaseVersion == 45)
            {
                // NoteDB gets CompanyID set to the empty GUID as text, and notes are requested
                // with queueSeq 132125706 under the same keep-the-lower rule.
                conn.Execute("ALTER TABLE NoteDB ADD COLUMN CompanyID Text");
                conn.Query<NoteDB>("UPDATE NoteDB SET CompanyID=?", Guid.Empty.ToString());
                AddTableDownloadRequest(conn, "note", "132125706");
                databaseVersionDB.databaseVersion = 46;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            //Version 46->47
            if (databaseVersionDB.databaseVersion == 46)
            {
                // Nine FarmDB columns are added and each is set to '' or 0 by its own UPDATE;
                // farms are then requested at queueSeq "0".
                conn.Execute("ALTER TABLE FarmDB ADD COLUMN yardLandLocation TEXT");
                conn.Execute("ALTER TABLE FarmDB ADD COLUMN rmName TEXT");
                conn.Execute("ALTER TABLE FarmDB ADD COLUMN rmNumber TEXT");
                conn.Execute("ALTER TABLE FarmDB ADD COLUMN generalNotes TEXT");
                conn.Execute("ALTER TABLE FarmDB ADD COLUMN primaryServiceProviderID TEXT");
                conn.Execute("ALTER TABLE FarmDB ADD COLUMN soilTestPrefix TEXT");
                conn.Execute("ALTER TABLE FarmDB ADD COLUMN soilTestSampleDepth0 integer");
                conn.Execute("ALTER TABLE FarmDB ADD COLUMN soilTestSampleDepth1 integer");
                conn.Execute("ALTER TABLE FarmDB ADD COLUMN soilTestSampleUnit TEXT");
                conn.Query<FarmDB>("UPDATE FarmDB SET yardLandLocation=''");
                conn.Query<FarmDB>("UPDATE FarmDB SET rmName=''");
                conn.Query<FarmDB>("UPDATE FarmDB SET rmNumber=''");
                conn.Query<FarmDB>("UPDATE FarmDB SET generalNotes=''");
                conn.Query<FarmDB>("UPDATE FarmDB SET primaryServiceProviderID=''");
                conn.Query<FarmDB>("UPDATE FarmDB SET soilTestPrefix=''");
                conn.Query<FarmDB>("UPDATE FarmDB SET soilTestSampleDepth0=0");
                conn.Query<FarmDB>("UPDATE FarmDB SET soilTestSampleDepth1=0");
                conn.Query<FarmDB>("UPDATE FarmDB SET soilTestSampleUnit=''");
                AddTableDownloadRequest(conn, "farm", "0");
                databaseVersionDB.databaseVersion = 47;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            //Version 47->48
            if (databaseVersionDB.databaseVersion == 47)
            {
                // Three BlendDB columns default to '' and 0 before blends are requested again.
                conn.Execute("ALTER TABLE BlendDB ADD COLUMN vrShortName TEXT");
                conn.Execute("ALTER TABLE BlendDB ADD COLUMN liquid integer");
                conn.Execute("ALTER TABLE BlendDB ADD COLUMN fertilizerPctScale integer");
                conn.Query<FarmDB>("UPDATE BlendDB SET vrShortName=''");
                conn.Query<FarmDB>("UPDATE BlendDB SET liquid=0");
                conn.Query<FarmDB>("UPDATE BlendDB SET fertilizerPctScale=0");
                AddTableDownloadRequest(conn, "blend", "0");
                databaseVersionDB.databaseVersion = 48;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            //Version 48->49
            if (databaseVersionDB.databaseVersion == 48)
            {
                // The ALTER has its own try because SQLite rejects adding a column that already
                // exists. A file whose ConversationUserDB already has contactID therefore still
                // continues, and the DELETE then empties the table either way.
                try
                {
                    conn.Execute("ALTER TABLE ConversationUserDB ADD COLUMN contactID TEXT");
                }
                catch (SQLite.SQLiteException)
                {
                }
                catch (Exception)
                {
                }

                // Every ConversationUserDB row is removed; no download request is queued at this
                // step.
                conn.Execute("DELETE FROM ConversationUserDB");

                databaseVersionDB.databaseVersion = 49;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }
            //Version 49->50
            if (databaseVersionDB.databaseVersion == 49)
            {
                // VariableRatePrescriptionDB is created and requested; its file columns feed
                // getVRPrescriptionFileReferencesToDownload.
                conn.CreateTableWithLogging<VariableRatePrescriptionDB>();
                AddTableDownloadRequest(conn, "variablerateprescription");

                databaseVersionDB.databaseVersion = 50;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }
            //Version 50->51
            if (databaseVersionDB.databaseVersion == 50)
            {
                // New table, created and requested.
                conn.CreateTableWithLogging<CompanyVRLegendDB>();
                AddTableDownloadRequest(conn, "companyvrlegend");

                databaseVersionDB.databaseVersion = 51;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }
            //Version 51->52
            if (databaseVersionDB.databaseVersion == 51)
            {

                // All four statements share one try, so if the first ALTER throws, the second
                // column and both UPDATEs are skipped; the fertilizer request and the version
                // update run regardless.
                try
                {
                    conn.Execute("ALTER TABLE FertilizerDB ADD COLUMN defaultUnits TEXT");
                    conn.Execute("ALTER TABLE FertilizerDB ADD COLUMN liquid integer");
                    conn.Query<FarmDB>("UPDATE FertilizerDB SET defaultUnits=''");
                    conn.Query<FarmDB>("UPDATE FertilizerDB SET liquid=0");
                }
                catch (SQLite.SQLiteException)
                {
                }
                catch (Exception)
                {
                }

                AddTableDownloadRequest(conn, "fertilizer", "0");
                databaseVersionDB.databaseVersion = 52;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }
            //Version 52->53
            if (databaseVersionDB.databaseVersion == 52)
            {
                //Drop Fertilizer Table recreate to fix primary key (non-null)
                conn.DropTable<FertilizerDB>();

                //Recreate Fertilizer Table
                conn.CreateTableWithLogging<FertilizerDB>();
                // Dropping FertilizerDB discards its rows, and the recreated table starts empty;
                // the fertilizer request at queueSeq "0" downloads it again.
                AddTableDownloadRequest(conn, "fertilizer", "0");

                //Fertility Plan Tables
                conn.CreateTableWithLogging<FertilityPlanDB>();
                // The five fertility-plan tables are all created first, then each gets its own
                // download request.
                conn.CreateTableWithLogging<FertilityPlanBlendDB>();
                conn.CreateTableWithLogging<FertilityPlanCropPlantingDB>();
                conn.CreateTableWithLogging<FertilityPlanCropPlantingBlendDB>();
                conn.CreateTableWithLogging<FertilityPlanFieldWorkOrderDB>();
                AddTableDownloadRequest(conn, "fertilityplan");
                AddTableDownloadRequest(conn, "fertilityplanblend");
                AddTableDownloadRequest(conn, "fertilityplancropplanting");
                AddTableDownloadRequest(conn, "fertilityplancropplantingblend");
                AddTableDownloadRequest(conn, "fertilityplanfieldworkorder");

                databaseVersionDB.databaseVersion = 53;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }

            //Version 53->54
            if (databaseVersionDB.databaseVersion == 53)
            {
                // Unlike the other guarded steps, the version update is inside the try. If any
                // statement throws, the file stays at 53, the 54 step below is not reached in this
                // call, and the whole step runs again on the next call.
                try
                {
                    //Company Fields
                    conn.Execute("ALTER TABLE CompanyDB ADD COLUMN fileSyncRootDirectoryName TEXT");
                    conn.Execute("ALTER TABLE CompanyDB ADD COLUMN vrSoilTestFormat TEXT");
                    conn.Execute("ALTER TABLE CompanyDB ADD COLUMN soilTestSampleDepth0 integer");
                    conn.Execute("ALTER TABLE CompanyDB ADD COLUMN soilTestSampleDepth1 integer");
                    conn.Execute("ALTER TABLE CompanyDB ADD COLUMN soilTestSampleUnit TEXT");
                    conn.Execute("ALTER TABLE CompanyDB ADD COLUMN country TEXT");
                    conn.Execute("ALTER TABLE CompanyDB ADD COLUMN province TEXT");
                    conn.Execute("ALTER TABLE CompanyDB ADD COLUMN city TEXT");
                    conn.Execute("ALTER TABLE CompanyDB ADD COLUMN defaultPlantStandUnit TEXT");
                    conn.Execute("ALTER TABLE CompanyDB ADD COLUMN acresUnit TEXT");
                    conn.Query<FarmDB>("UPDATE CompanyDB SET fileSyncRootDirectoryName=''");
                    conn.Query<FarmDB>("UPDATE CompanyDB SET vrSoilTestFormat=''");
                    conn.Query<FarmDB>("UPDATE CompanyDB SET soilTestSampleDepth0=0");
                    conn.Query<FarmDB>("UPDATE CompanyDB SET soilTestSampleDepth1=0");
                    conn.Query<FarmDB>("UPDATE CompanyDB SET soilTestSampleUnit=''");
                    conn.Query<FarmDB>("UPDATE CompanyDB SET country=''");
                    conn.Query<FarmDB>("UPDATE CompanyDB SET province=''");
                    conn.Query<FarmDB>("UPDATE CompanyDB SET city=''");
                    conn.Query<FarmDB>("UPDATE CompanyDB SET defaultPlantStandUnit=''");
                    conn.Query<FarmDB>("UPDATE CompanyDB SET acresUnit=''");
                    //Farm Fields
                    conn.Execute("ALTER TABLE FarmDB ADD COLUMN acresUnit TEXT");
                    conn.Query<FarmDB>("UPDATE FarmDB SET acresUnit=''");
                    //Field Fields
                    conn.Execute("ALTER TABLE FieldDB ADD COLUMN acresUnit TEXT");
                    conn.Query<FarmDB>("UPDATE FieldDB SET acresUnit=''");

                    // company, farm and field are requested at "0" so that rows with the new
                    // columns are downloaded again.
                    AddTableDownloadRequest(conn, "company", "0");
                    AddTableDownloadRequest(conn, "farm", "0");
                    AddTableDownloadRequest(conn, "field", "0");

                    databaseVersionDB.databaseVersion = 54;
                    conn.Update<DatabaseVersionDB>(databaseVersionDB);
                }
                catch (SQLite.SQLiteException)
                {
                }
                catch (Exception)
                {
                }
            }

            // This is the last step. Its target, 55, must match the version createTables writes; a
            // new step goes below this one, and both numbers rise together.
            if (databaseVersionDB.databaseVersion == 54)
            {
                //Product Price Tables
                conn.CreateTableWithLogging<ProductPriceDB>();
                conn.CreateTableWithLogging<PriceListDB>();
                conn.CreateTableWithLogging<PriceListPermissionDB>();
                // Company is requested again along with the three price tables.
                AddTableDownloadRequest(conn, "productprice");
                AddTableDownloadRequest(conn, "pricelist");
                AddTableDownloadRequest(conn, "pricelistpermission");
                AddTableDownloadRequest(conn, "company", "0");

                databaseVersionDB.databaseVersion = 55;
                conn.Update<DatabaseVersionDB>(databaseVersionDB);
            }
        }

        /// <summary>
        /// Default overload: requests the object type at queueSeq "0". Under the keep-the-lower
        /// rule the stored request then ends at 0 or below.
        /// </summary>
        private void AddTableDownloadRequest(DatabaseWrapper conn, string objecttype)
        {
            AddTableDownloadRequest(conn, objecttype, "0");
        }

        /// <summary>
        /// Leaves exactly one TableDataRequestDB row for objecttype, holding the lowest of the
        /// passed queueSeq and every existing row's value. Example: existing rows "300" and "90"
        /// with "46498503" passed: the minimum is 90, both old rows are deleted, and one row with
        /// "90" is inserted.
        /// </summary>
        private void AddTableDownloadRequest(DatabaseWrapper conn, string objecttype, string queueSeq)
        {
            long queueseq = 0;
            // TryParse sets the result to 0 on failure, so an empty or malformed queueSeq counts
            // as 0. NumberStyles.Any with the invariant culture also accepts signs, surrounding
            // whitespace and group separators.
            long.TryParse(queueSeq, NumberStyles.Any, CultureInfo.InvariantCulture, out queueseq);
            // if there was a data request on the lower number, keep the existing lower queue seq
            List<TableDataRequestDB> listQueueSeq = conn.Query<TableDataRequestDB>("SELECT * from TableDataRequestDB where objectType=?", objecttype);
            if (listQueueSeq != null)
            {
                foreach (var item in listQueueSeq)
                {
                    long dbqueseq = 0;
                    // An existing row with a null or unparseable queueSeq reads as 0, which pulls
                    // the result down to 0 whenever the passed value is positive; rows whose
                    // queueSeq was never set fall into this case.
                    long.TryParse(item.queueSeq, NumberStyles.Any, CultureInfo.InvariantCulture, out dbqueseq);
                    // Only strictly lower values replace the running minimum; an equal value makes
                    // no difference to the result.
                    if (dbqueseq < queueseq)
                    {
                        queueseq = dbqueseq;
                    }
                }
            }

            // Deleting every row for the type before the insert is what prevents duplicates,
            // whether they came from earlier steps or from direct inserts.
            conn.Execute("DELETE FROM TableDataRequestDB where objectType=?", objecttype);
            TableDataRequestDB tddb = new TableDataRequestDB();
            tddb.objectType = objecttype;
            tddb.queueSeq = queueseq.ToString(CultureInfo.InvariantCulture);
            conn.Insert(tddb);
        }

        /// <summary>
        /// Empties the whole download-request queue for every object type at once; a failure is
        /// printed to the console rather than thrown.
        /// </summary>
        private bool RemoveAllTableDownloadRequests(DatabaseWrapper conn)
        {
            var success = false;
            try
            {
                conn.Execute("DELETE FROM TableDataRequestDB");
            }
            catch (Exception e)
            {
                Console.WriteLine("UserDatabases.RemoveAllTableDownloadRequests Failed, Error:" + e.ToString());
            }
            return success;
        }

        /// <summary>
        /// Returns the first row of DatabaseVersionDB as the query delivers it, or null when the
        /// table is empty. The query has no ordering, so the table is expected to hold one row.
        /// </summary>
        private DatabaseVersionDB GetDatabaseVersion(DatabaseWrapper conn)
        {
            if (Global.Flags.InDepthSQLiteDebug)
            {
                Console.WriteLine("DbConnection, GetDatabaseVersion");
            }
            DatabaseVersionDB databaseVersion = null;
            List<DatabaseVersionDB> versions = conn.Query<DatabaseVersionDB>("select * from DatabaseVersionDB");
            if (versions.Count > 0)
            {
                databaseVersion = versions[0];
            }
            return databaseVersion;
        }

        /*
         * Upload
         */

        public List<UploadQueueDB> getUploadObjects(ClientDeviceUserDB clientDeviceUserDB)
        {
            // Builds the pending upload list for one user: file references first, then GPS
            // locations, then everything else. Pending means neither failed nor succeeded, and
            // userID must equal the record's id as text. Within each group the query's order is
            // kept, so [contact, file, gps, file] becomes [file, file, gps, contact].
            List<UploadQueueDB> uqdb = new List<UploadQueueDB>();
            List<UploadQueueDB> allUploadQueueDB = getCon().Query<UploadQueueDB>("select * from uploadQueueDB where userID=? AND uploadFailed=0 and uploadSucceeded=0", clientDeviceUserDB.userid.ToString());

            // objectType holds the full type name from typeof(...).ToString(), the same form the
            // insert methods pass to addUploadString, so these strings only match while both sides
            // use that form.
            String FileReferenceType = typeof(FileReferenceDB).ToString();
            String GPSLocationType = typeof(GPSLocationDB).ToString();

            List<UploadQueueDB> fileRefQueue = allUploadQueueDB.Where(s => s.objectType == FileReferenceType).ToList();
            List<UploadQueueDB> gpsLocQueue = allUploadQueueDB.Where(s => s.objectType == GPSLocationType).ToList();
            // Rows of any other type keep their relative order and go after the file and GPS
            // groups, so every pending row appears exactly once in the result.
            List<UploadQueueDB> otherQueue = allUploadQueueDB.Where(s => s.objectType != FileReferenceType && s.objectType != GPSLocationType).ToList();
            uqdb.AddRange(fileRefQueue);
            uqdb.AddRange(gpsLocQueue);
            uqdb.AddRange(otherQueue);
            return uqdb;
        }

        /// <summary>
        /// getUploadObjects always returns a new list, so the null check always passes and the
        /// count is its length; an empty queue gives 0.
        /// </summary>
        public int getUploadObjectsCount(ClientDeviceUserDB clientDeviceUserDB)
        {
            int count = 0;
            List<UploadQueueDB> uploadQueueDB = getUploadObjects(clientDeviceUserDB);
            if (uploadQueueDB is not null)
            {
                count = uploadQueueDB.Count;
            }
            return count;
        }

        //UserDB related functions
        public int getNumberOfUploadRecord(ClientDeviceUserDB clientDeviceUserDB)
        {
            // Same number as getUploadObjectsCount, found by loading and ordering the whole
            // pending list.
            return getUploadObjectsCount(clientDeviceUserDB);
        }

        /// <summary>
        /// Queues one object for upload, keyed by rowID, objectType and the current device user's
        /// id from the shared navigation state. If a row for that key already exists, the first
        /// match is overwritten rather than a second row added, so only the latest JSON for the
        /// object is sent.
        /// </summary>
        public void addUploadString(JObject uploadObject, string rowID, string objectType)
        {
            string UserID = Global.navigationState.ClientDeviceUserDB.userid.ToString();
            //verify there is not one in the updateQueue already
            DatabaseWrapper conn = getCon();
            // Compact JSON without indentation is what gets stored and printed.
            string theUpdate = uploadObject.ToString(Newtonsoft.Json.Formatting.None);
            Console.WriteLine("addUploadString: " + theUpdate);

            List<UploadQueueDB> uq = conn.Query<UploadQueueDB>("select * from uploadQueueDB where rowID=? and userID=? and objectType=?", rowID, UserID, objectType);
            // Overwriting clears errorMessage and both flags, so a row that had failed or already
            // succeeded becomes pending again and getUploadObjects picks it up.
            if (uq.Count > 0)
            {
                UploadQueueDB row = uq[0];
                row.errorMessage = "";
                row.uploadFailed = false;
                row.jsonToUpload = theUpdate;
                row.uploadSucceeded = false;
                conn.Update(row);
            }
            else
            {
                // Only the insert is guarded; on failure the message is printed to the console and
                // the object is not queued.
                try
                {
                    UploadQueueDB row = new UploadQueueDB();
                    row.rowID = rowID;
                    row.userID = UserID;
                    row.objectType = objectType;
                    row.jsonToUpload = theUpdate;
                    conn.Insert(row);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error in addUploadString " + e.ToString());
                }
            }
        }

        /// <summary>
        /// Deletes the user's rows that uploaded successfully; pending rows and rows marked failed
        /// stay in the queue.
        /// </summary>
        public void resetUploadQueue(Guid userID)
        {
            DatabaseWrapper conn = getCon();
            conn.Execute("DELETE FROM uploadQueueDB WHERE userID=? and uploadFailed=0 and uploadSucceeded=1", userID.ToString());
        }

        /// <summary>
        /// Turns the user's failed, not-succeeded rows back into pending ones by clearing
        /// uploadFailed and errorMessage, so the next getUploadObjects includes them again.
        /// </summary>
        public void ResendUploadQueueItems(Guid userID)
        {
            DatabaseWrapper conn = getCon();
            conn.Query<UploadQueueDB>("UPDATE UploadQueueDB SET uploadFailed=0, errorMessage='' WHERE userID=? and uploadFailed=1 and uploadSucceeded=0", userID.ToString());
            var uploadCount = conn.Query<UploadQueueDB>("SELECT * FROM UploadQueueDB ").Count;
        }

        /// <summary>
        /// Creates a blank contact owned by the current device user, saves it, queues it for
        /// upload, and returns its new random id. Text fields are set to '' rather than left null,
        /// and companyID to the empty GUID as text.
        /// </summary>
        public string insertEmptyContact()
        {
            DatabaseWrapper conn = getCon();
            ContactDB contactDB = new ContactDB();
            contactDB.contactID = System.Guid.NewGuid().ToString();
            contactDB.firstName = "";
            contactDB.lastName = "";
            contactDB.homePhone = "";
            contactDB.businessPhone = "";
            contactDB.cellular = "";
            contactDB.fax = "";
            contactDB.addressLine1 = "";
            contactDB.addressLine2 = "";
            contactDB.city = "";
            contactDB.province = "";
            contactDB.postalCode = "";
            contactDB.email = "";
            contactDB.email2 = "";
            contactDB.userID = Global.navigationState.ClientDeviceUserDB.userid.ToString();
            contactDB.companyID = Guid.Empty.ToString();
            // dateChanged is the current UTC tick count written with invariant-culture digits.
            contactDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            contactDB.previousDateChanged = "0";
            conn.Insert(contactDB);

            // The upload is queued under the contact's own id and GetType().ToString(), the full
            // type name that getUploadObjects compares against.
            this.addUploadString(ContactDB_Sync.toJsonObject(contactDB, false), contactDB.contactID, contactDB.GetType().ToString());

            return contactDB.contactID;
        }

        /// <summary>
        /// Lists the distinct crop years of active plantings, newest first, in the order the SQL
        /// returns them. A cropYear of 0 is left out, so an empty table, or one holding only year
        /// 0, gives an empty list.
        /// </summary>
        public List<int> getCropsYear()
        {
            DatabaseWrapper conn = getCon();

            List<CropPlantingDB> localCropPlanting = conn.Query<CropPlantingDB>("select distinct cropYear from CropPlantingDB where active=1 order by cropYear DESC;");
            List<int> cropYearList = new List<int>();
            for (int i = 0; i < localCropPlanting.Count; i++)
            {
                if (localCropPlanting[i].cropYear != 0)
                {
                    cropYearList.Add(localCropPlanting[i].cropYear);
                }
            }
            return cropYearList;
        }

        /// <summary>
        /// Fills cropVarietyName on planting varieties where it is null or empty, building it from
        /// the variety and crop records found through their ids. Each updated row increments
        /// ss.totalLocalDataUpdate so the caller can count changes. Rows whose variety or crop
        /// lookup returns null are left unchanged.
        /// </summary>
        public void updateCropPlantingVarietyName(SyncServer ss)
        {
            DatabaseWrapper conn = getCon();
            List<CropPlantingVarietyDB> listCropPV = conn.Query<CropPlantingVarietyDB>("select * from CropPlantingVarietyDB ");
            foreach (CropPlantingVarietyDB cpv in listCropPV)
            {
                if (cpv.cropVarietyName == null || cpv.cropVarietyName.Length == 0)
                {
                    CropVarietyDB cv = CropVarietyDB_Manager.getCropVariety(cpv.cropVarietyID);
                    if (cv != null)
                    {
                        CropDB cp = CropDB_Manager.getCrop(cv.cropID);
                        if (cp != null)
                        {
                            // With variety text, the name is the crop followed by the variety in
                            // brackets: crop "Wheat" and variety "V1" give "Wheat (V1)"; an empty
                            // variety leaves just "Wheat".
                            if (cv.cropVariety.Length > 0)
                            {
                                cpv.cropVarietyName = cp.cropName + " (" + cv.cropVariety + ")";
                            }
                            else
                            {
                                cpv.cropVarietyName = cp.cropName;
                            }
                            conn.Update<CropPlantingVarietyDB>(cpv);
                            ss.totalLocalDataUpdate++;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Matches on cropPlantingVarietyID and returns the first hit, or null if there is none.
        /// </summary>
        public CropPlantingYieldDB getCropPlantingYieldByCropPlanting(string cropPlantingVarietyID)
        {
            DatabaseWrapper conn = getCon();
            List<CropPlantingYieldDB> list = conn.Query<CropPlantingYieldDB>("select * from CropPlantingYieldDB where cropPlantingVarietyID=?", cropPlantingVarietyID);
            if (list.Count > 0)
            {
                return list[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns a variety only when exactly one row matches; no match and duplicate ids both
        /// give null.
        /// </summary>
        public CropVarietyDB getCropVariety(string cropVarietyID)
        {
            DatabaseWrapper conn = getCon();
            List<CropVarietyDB> list = conn.Query<CropVarietyDB>("select * from CropVarietyDB where cropVarietyID=?", cropVarietyID);
            if (list.Count == 1)
            {
                return list[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// First farm with the id, or null; unlike getCropVariety, duplicate ids still return a
        /// row.
        /// </summary>
        public FarmDB getFarmDB(string FarmID)
        {
            DatabaseWrapper conn = getCon();
            List<FarmDB> list = conn.Query<FarmDB>("select * from FarmDB where farmID=?", FarmID);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        /// <summary>
        /// First farm contact with the id, or null.
        /// </summary>
        public FarmContactDB getFarmContact(string farmContactID)
        {
            DatabaseWrapper conn = getCon();
            List<FarmContactDB> list = conn.Query<FarmContactDB>("select * from FarmContactDB where farmContactID=?", farmContactID);
            if (list.Count > 0)
            {
                return list[0];
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Finds the user's farm contact through ContactDB. Exactly one contact must belong to the
        /// user, otherwise the result is null; then the first FarmContactDB row for that contact is
        /// returned, whichever farm it belongs to.
        /// </summary>
        public FarmContactDB getFarmContactByUserID(string userID)
        {
            DatabaseWrapper conn = getCon();
            List<ContactDB> contactlist = conn.Query<ContactDB>("select * from ContactDB where userID=?", userID);
            if(contactlist.Count != 1) 
            {
                return null;
            }
            else
            {
                List<FarmContactDB> farmcontactlist = conn.Query<FarmContactDB>("select * from FarmContactDB where contactID=?", contactlist[0].contactID);
                if (farmcontactlist.Count > 0)
                {
                    return farmcontactlist[0];
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Links the contact to the farm currently selected in the shared navigation state, as a
        /// farmer with whole-farm permission and none of the other listed roles, then queues the
        /// new link for upload. A farm must be selected, because its farmID is read directly.
        /// </summary>
        public void insertFarmContact(string contactID)
        {
            DatabaseWrapper conn = getCon();
            FarmContactDB farmcontact = new FarmContactDB();
            farmcontact.farmContactID = System.Guid.NewGuid().ToString();
            farmcontact.farmID = Global.navigationState.theFarm.farmID;
            farmcontact.contactID = contactID;
            farmcontact.isConsultant = false;
            farmcontact.isFarmer = true;
            farmcontact.isSprayOperator = false;
            farmcontact.isHarvester = false;
            farmcontact.isVariableRateOperator = false;
            farmcontact.wholeFarmPermission = true;
            farmcontact.obsolete = false;
            farmcontact.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            farmcontact.previousDateChanged = "0";
            conn.Insert(farmcontact);

            // Queued under the link's own new id and the full FarmContactDB type name.
            this.addUploadString(FarmContactDB_Sync.toJsonObject(farmcontact, false), farmcontact.farmContactID, typeof(FarmContactDB).ToString());
        }

        /// <summary>
        /// Returns null when no farm is selected; otherwise returns every field joined with its
        /// FarmFieldSettingDB row, so each FieldDB carries Active and farmFieldSettingID. The join
        /// is inner, so a field with no setting row is left out and one with two setting rows
        /// appears twice; the query itself has no farm filter.
        /// </summary>
        public List<FieldDB> getFields()
        {
            List<FieldDB> result = null;
            DatabaseWrapper conn = getCon();
            if (Global.navigationState.theFarm != null)
            {
                string sql = "SELECT f.*, ffs.Active, ffs.farmFieldSettingID";
                sql    += " FROM FieldDB f JOIN FarmFieldSettingDB ffs ON ffs.fieldID=f.FieldID";
                result = conn.Query<FieldDB>(sql);
            }
            return result;
        }
        /// <summary>
        /// Uses the same farm-selected check as getFields but returns plain FieldDB rows without
        /// the settings join, so fields that lack a setting row are included.
        /// </summary>
        public List<FieldDB> selectField()
        {
            List<FieldDB> list = null;
            DatabaseWrapper conn = getCon();
            if (Global.navigationState.theFarm != null)
            {
                list = conn.Query<FieldDB>("select * from FieldDB");
            }
            return list;
        }

        /// <summary>
        /// One field with its setting columns, or null; a field without a FarmFieldSettingDB row
        /// also gives null because of the inner join.
        /// </summary>
        public FieldDB getField(string fieldID)
        {
            DatabaseWrapper conn = getCon();

            string sql = "SELECT f.*, ffs.Active, ffs.farmFieldSettingID";
            sql    += " FROM FieldDB f JOIN FarmFieldSettingDB ffs ON ffs.fieldID=f.FieldID WHERE f.fieldID=?";

            List<FieldDB> list = conn.Query<FieldDB>(sql, fieldID);

            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        /// <summary>
        /// All map rows for the field; an empty list when there are none.
        /// </summary>
        public List<FieldMapDB> selectFieldMap(string fieldID)
        {
            DatabaseWrapper conn = getCon();
            return conn.Query<FieldMapDB>("select * from FieldMapDB where FieldID=?", fieldID);
        }

        /// <summary>
        /// Every FieldOperationProductDB row; the name-fill method below works through this list.
        /// </summary>
        public List<FieldOperationProductDB> selectSprayApplicationProduct()
        {
            DatabaseWrapper conn = getCon();
            return conn.Query<FieldOperationProductDB>("select * from FieldOperationProductDB ");
        }

        /// <summary>
        /// Copies the herbicide name into spray application products whose herbicide text is null
        /// or empty, counting each update on ss. Lookups go through getHerbicide, so an id with no
        /// match or with duplicate matches leaves the product unchanged.
        /// </summary>
        public void updateSprayApplicationProductHerbicideName(SyncServer ss)
        {
            DatabaseWrapper conn = getCon();
            List<FieldOperationProductDB> listSAP = this.selectSprayApplicationProduct();
            foreach (FieldOperationProductDB sap in listSAP)
            {
                if (sap.herbicide == null || sap.herbicide == "")
                {
                    HerbicideDB h = this.getHerbicide(sap.herbicideID);
                    if (h != null)
                    {
                        sap.herbicide = h.name;
                        conn.Update<FieldOperationProductDB>(sap);
                        ss.totalLocalDataUpdate++;
                    }
                }

            }
        }
        /// <summary>
        /// Same fill for work-order products, except that only a null herbicide counts as missing
        /// here; an empty string is left as it is.
        /// </summary>
        public void updateFieldWorkOrderProductHerbicideName(SyncServer ss)
        {
            DatabaseWrapper conn = getCon();
            List<FieldWorkOrderProductDB> listSAP = this.getFieldWorkOrderProducts();
            foreach (FieldWorkOrderProductDB sap in listSAP)
            {
                if(sap.herbicide == null)
                {
                    HerbicideDB h = this.getHerbicide(sap.herbicideID);
                    if (h != null)
                    {
                        sap.herbicide = h.name;
                        conn.Update<FieldWorkOrderProductDB>(sap);
                        ss.totalLocalDataUpdate++;
                    }
                }

            }
        }

        public List<FieldWorkOrderProductDB> getFieldWorkOrderProducts()
        {
            DatabaseWrapper conn = getCon();
            return conn.Query<FieldWorkOrderProductDB>("select * from FieldWorkOrderProductDB");
        }

        /// <summary>
        /// Products of one work order; an empty list when it has none.
        /// </summary>
        public List<FieldWorkOrderProductDB> getFieldWorkOrderProducts(string fieldWorkOrderID)
        {
            DatabaseWrapper conn = getCon();
            return conn.Query<FieldWorkOrderProductDB>("select * from FieldWorkOrderProductDB where fieldWorkOrderID=?", fieldWorkOrderID);
        }

        /// <summary>
        /// First product with the id, or null.
        /// </summary>
        public FieldWorkOrderProductDB getFieldWorkOrderProduct(string fieldWorkOrderProductID)
        {
            DatabaseWrapper conn = getCon();
            List<FieldWorkOrderProductDB> list = conn.Query<FieldWorkOrderProductDB>("select * from FieldWorkOrderProductDB where fieldWorkOrderProductID=?", fieldWorkOrderProductID);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        
        /// <summary>
        /// Counts what getFilesToDownload returns for the same flags, so it is 0 whenever automatic
        /// download is off.
        /// </summary>
        public int getNumOfTotalFileToDownload(DownloadFileType downloadFileType)
        {
            return getFilesToDownload(downloadFileType).Count(); 
        }
        
        /// <summary>
        /// Collects file references still to be downloaded for the requested kinds. Nothing is
        /// returned unless the device user's automaticfiledownload equals 1. All returns every
        /// reference with haveFile=0; any other value is read as a set of flags, each adding its
        /// own source in the order checked below. Example: WeedObservationMaps with FarmNoteFiles
        /// lists map files first, then farm note files, with a file found by both listed once.
        /// </summary>
        public List<FileReferenceDB> getFilesToDownload(DownloadFileType downloadFileType)
        {
            if (Global.navigationState.ClientDeviceUserDB.automaticfiledownload != 1)
                return new List<FileReferenceDB>();

            if (downloadFileType == DownloadFileType.All)
                return getAllFileReferencesToDownload();

            List<FileReferenceDB> refs = new List<FileReferenceDB>();

            if (downloadFileType.HasFlag(DownloadFileType.WeedObservationMaps))
            {
                foreach (var fileReferenceDB in getWeedObservationMapsFileReferencesToDownload())
                {
                    // Comparison is by fileReferenceID, so the same file reached from two sources,
                    // or twice from one source, is added only the first time.
                    if (refs.Where(s => s.fileReferenceID == fileReferenceDB.fileReferenceID).ToList().Count == 0)
                        refs.Add(fileReferenceDB);
                }
            }
            if (downloadFileType.HasFlag(DownloadFileType.WeedObservationNoteFiles))
            {
                foreach (var fileReferenceDB in getWeedObservationNoteFilesFileReferencesToDownload())
                {
                    if (refs.Where(s => s.fileReferenceID == fileReferenceDB.fileReferenceID).ToList().Count == 0)
                        refs.Add(fileReferenceDB);
                }
            }
            if (downloadFileType.HasFlag(DownloadFileType.FarmNoteFiles))
            {
                foreach (var fileReferenceDB in getFarmNoteFilesFileReferencesToDownload())
                {
                    if (refs.Where(s => s.fileReferenceID == fileReferenceDB.fileReferenceID).ToList().Count == 0)
                        refs.Add(fileReferenceDB);
                }
            }
            if (downloadFileType.HasFlag(DownloadFileType.PlantStandImages))
            {
                foreach (var fileReferenceDB in getPlantStandsFileReferencesToDownload())
                {
                    if (refs.Where(s => s.fileReferenceID == fileReferenceDB.fileReferenceID).ToList().Count == 0)
                        refs.Add(fileReferenceDB);
                }
            }
            if (downloadFileType.HasFlag(DownloadFileType.VRZoneImages))
            {
                foreach (var fileReferenceDB in getVRZoneFileReferencesToDownload())
                {
                    if (refs.Where(s => s.fileReferenceID == fileReferenceDB.fileReferenceID).ToList().Count == 0)
                        refs.Add(fileReferenceDB);
                }
            }
            if (downloadFileType.HasFlag(DownloadFileType.VRPrescriptionImages))
            {
                foreach (var fileReferenceDB in getVRPrescriptionFileReferencesToDownload())
                {
                    if (refs.Where(s => s.fileReferenceID == fileReferenceDB.fileReferenceID).ToList().Count == 0)
                        refs.Add(fileReferenceDB);
                }
            }

            return refs;
        }

        /// <summary>
        /// Every reference not yet on the device, whatever record points at it.
        /// </summary>
        private List<FileReferenceDB> getAllFileReferencesToDownload()
        {
            DatabaseWrapper conn = getCon();
            return conn.Query<FileReferenceDB>("select * from FileReferenceDB where haveFile=0");
        }

        /// <summary>
        /// Files used as field maps by weed observations and not yet downloaded.
        /// </summary>
        private List<FileReferenceDB> getWeedObservationMapsFileReferencesToDownload()
        {
            DatabaseWrapper conn = getCon();
            return conn.Query<FileReferenceDB>("select FileReferenceDB.* from weedObservationDB inner join FileReferenceDB on weedObservationDB.fieldMapFileReferenceID = FileReferenceDB.fileReferenceID where FileReferenceDB.haveFile=0");
        }
        /// <summary>
        /// Joins notes to their files through NoteFileDB. A file linked to several matching notes
        /// comes back once per link, and getFilesToDownload's id check removes the repeats.
        /// </summary>
        private List<FileReferenceDB> getWeedObservationNoteFilesFileReferencesToDownload()
        {
            DatabaseWrapper conn = getCon();
            //Note Type
            //COBSERVATIONS 9
            return conn.Query<FileReferenceDB>("select FileReferenceDB.* from NoteDB inner join NoteFileDB on NoteDB.noteID = NoteFileDB.noteID inner join FileReferenceDB on NoteFileDB.fileReferenceID = FileReferenceDB.fileReferenceID where FileReferenceDB.haveFile=0 and NoteDB.noteType=9");
        }
        /// <summary>
        /// Same join as the observation note files, limited to the other note type; repeated links
        /// are likewise removed by the caller.
        /// </summary>
        private List<FileReferenceDB> getFarmNoteFilesFileReferencesToDownload()
        {
            DatabaseWrapper conn = getCon();
            //Note Type
            //From Farm Notes 2
            return conn.Query<FileReferenceDB>("select FileReferenceDB.* from NoteDB inner join NoteFileDB on NoteDB.noteID = NoteFileDB.noteID inner join FileReferenceDB on NoteFileDB.fileReferenceID = FileReferenceDB.fileReferenceID where FileReferenceDB.haveFile=0 and NoteDB.noteType=2");
        }
        /// <summary>
        /// Gathers not-yet-downloaded images from the five zone columns and the whole-field column
        /// of plant-stand observations. Each column is queried separately and the results are
        /// merged in order, zone 1 to 5 then field, keeping the first row for each fileReferenceID,
        /// so an image shared by two columns or observations appears once.
        /// </summary>
        private List<FileReferenceDB> getPlantStandsFileReferencesToDownload()
        {
            DatabaseWrapper conn = getCon();
            List<FileReferenceDB> refs = new List<FileReferenceDB>();
            List<FileReferenceDB> z1Refs = conn.Query<FileReferenceDB>("select FileReferenceDB.* from PlantStandObservationDB inner join FileReferenceDB on PlantStandObservationDB.fileReferenceIDZone1 = FileReferenceDB.fileReferenceID where FileReferenceDB.haveFile=0");
            List<FileReferenceDB> z2Refs = conn.Query<FileReferenceDB>("select FileReferenceDB.* from PlantStandObservationDB inner join FileReferenceDB on PlantStandObservationDB.fileReferenceIDZone2 = FileReferenceDB.fileReferenceID where FileReferenceDB.haveFile=0");
            List<FileReferenceDB> z3Refs = conn.Query<FileReferenceDB>("select FileReferenceDB.* from PlantStandObservationDB inner join FileReferenceDB on PlantStandObservationDB.fileReferenceIDZone3 = FileReferenceDB.fileReferenceID where FileReferenceDB.haveFile=0");
            List<FileReferenceDB> z4Refs = conn.Query<FileReferenceDB>("select FileReferenceDB.* from PlantStandObservationDB inner join FileReferenceDB on PlantStandObservationDB.fileReferenceIDZone4 = FileReferenceDB.fileReferenceID where FileReferenceDB.haveFile=0");
            List<FileReferenceDB> z5Refs = conn.Query<FileReferenceDB>("select FileReferenceDB.* from PlantStandObservationDB inner join FileReferenceDB on PlantStandObservationDB.fileReferenceIDZone5 = FileReferenceDB.fileReferenceID where FileReferenceDB.haveFile=0");
            List<FileReferenceDB> zFRefs = conn.Query<FileReferenceDB>("select FileReferenceDB.* from PlantStandObservationDB inner join FileReferenceDB on PlantStandObservationDB.fileReferenceIDField = FileReferenceDB.fileReferenceID where FileReferenceDB.haveFile=0");

            foreach (FileReferenceDB result in z1Refs)
            {
                if (!refs.Any(t => t.fileReferenceID == result.fileReferenceID))
                {
                    refs.Add(result);
                }
            }
            foreach (FileReferenceDB result in z2Refs)
            {
                if (!refs.Any(t => t.fileReferenceID == result.fileReferenceID))
                {
                    refs.Add(result);
                }
            }
            foreach (FileReferenceDB result in z3Refs)
            {
                if (!refs.Any(t => t.fileReferenceID == result.fileReferenceID))
                {
                    refs.Add(result);
                }
            }
            foreach (FileReferenceDB result in z4Refs)
            {
                if (!refs.Any(t => t.fileReferenceID == result.fileReferenceID))
                {
                    refs.Add(result);
                }
            }
            foreach (FileReferenceDB result in z5Refs)
            {
                if (!refs.Any(t => t.fileReferenceID == result.fileReferenceID))
                {
                    refs.Add(result);
                }
            }
            foreach (FileReferenceDB result in zFRefs)
            {
                if (!refs.Any(t => t.fileReferenceID == result.fileReferenceID))
                {
                    refs.Add(result);
                }
            }
            return refs;
        }

        /// <summary>
        /// Same merge for variable-rate prescriptions over five columns: the map, the prescription
        /// file, a second map and two legends, taken in that order with duplicate ids dropped.
        /// </summary>
        private List<FileReferenceDB> getVRPrescriptionFileReferencesToDownload()
        {
            DatabaseWrapper conn = getCon();
            List<FileReferenceDB> refs = new List<FileReferenceDB>();
            List<FileReferenceDB> refs0 = conn.Query<FileReferenceDB>("select FileReferenceDB.* from VariableRatePrescriptionDB inner join FileReferenceDB on VariableRatePrescriptionDB.mapFileReferenceID = FileReferenceDB.fileReferenceID where FileReferenceDB.haveFile=0");
            List<FileReferenceDB> refs1 = conn.Query<FileReferenceDB>("select FileReferenceDB.* from VariableRatePrescriptionDB inner join FileReferenceDB on VariableRatePrescriptionDB.prescriptionFileReferenceID = FileReferenceDB.fileReferenceID where FileReferenceDB.haveFile=0");
            List<FileReferenceDB> refs2 = conn.Query<FileReferenceDB>("select FileReferenceDB.* from VariableRatePrescriptionDB inner join FileReferenceDB on VariableRatePrescriptionDB.mapFileReferenceID2 = FileReferenceDB.fileReferenceID where FileReferenceDB.haveFile=0");
            List<FileReferenceDB> refs3 = conn.Query<FileReferenceDB>("select FileReferenceDB.* from VariableRatePrescriptionDB inner join FileReferenceDB on VariableRatePrescriptionDB.legendFileReferenceID1 = FileReferenceDB.fileReferenceID where FileReferenceDB.haveFile=0");
            List<FileReferenceDB> refs4 = conn.Query<FileReferenceDB>("select FileReferenceDB.* from VariableRatePrescriptionDB inner join FileReferenceDB on VariableRatePrescriptionDB.legendFileReferenceID2 = FileReferenceDB.fileReferenceID where FileReferenceDB.haveFile=0");

            foreach (FileReferenceDB result in refs0)
            {
                if (!refs.Any(t => t.fileReferenceID == result.fileReferenceID))
                {
                    refs.Add(result);
                }
            }
            foreach (FileReferenceDB result in refs1)
            {
                if (!refs.Any(t => t.fileReferenceID == result.fileReferenceID))
                {
                    refs.Add(result);
                }
            }
            foreach (FileReferenceDB result in refs2)
            {
                if (!refs.Any(t => t.fileReferenceID == result.fileReferenceID))
                {
                    refs.Add(result);
                }
            }
            foreach (FileReferenceDB result in refs3)
            {
                if (!refs.Any(t => t.fileReferenceID == result.fileReferenceID))
                {
                    refs.Add(result);
                }
            }
            foreach (FileReferenceDB result in refs4)
            {
                if (!refs.Any(t => t.fileReferenceID == result.fileReferenceID))
                {
                    refs.Add(result);
                }
            }
            return refs;
        }

        /// <summary>
        /// Same six-column merge as the plant-stand version, run on VR zone observations.
        /// </summary>
        private List<FileReferenceDB> getVRZoneFileReferencesToDownload()
        {
            DatabaseWrapper conn = getCon();
            List<FileReferenceDB> refs = new List<FileReferenceDB>();
            List<FileReferenceDB> z1Refs = conn.Query<FileReferenceDB>("select FileReferenceDB.* from VRZoneObservationDB inner join FileReferenceDB on VRZoneObservationDB.fileReferenceIDZone1 = FileReferenceDB.fileReferenceID where FileReferenceDB.haveFile=0");
            List<FileReferenceDB> z2Refs = conn.Query<FileReferenceDB>("select FileReferenceDB.* from VRZoneObservationDB inner join FileReferenceDB on VRZoneObservationDB.fileReferenceIDZone2 = FileReferenceDB.fileReferenceID where FileReferenceDB.haveFile=0");
            List<FileReferenceDB> z3Refs = conn.Query<FileReferenceDB>("select FileReferenceDB.* from VRZoneObservationDB inner join FileReferenceDB on VRZoneObservationDB.fileReferenceIDZone3 = FileReferenceDB.fileReferenceID where FileReferenceDB.haveFile=0");
            List<FileReferenceDB> z4Refs = conn.Query<FileReferenceDB>("select FileReferenceDB.* from VRZoneObservationDB inner join FileReferenceDB on VRZoneObservationDB.fileReferenceIDZone4 = FileReferenceDB.fileReferenceID where FileReferenceDB.haveFile=0");
            List<FileReferenceDB> z5Refs = conn.Query<FileReferenceDB>("select FileReferenceDB.* from VRZoneObservationDB inner join FileReferenceDB on VRZoneObservationDB.fileReferenceIDZone5 = FileReferenceDB.fileReferenceID where FileReferenceDB.haveFile=0");
            List<FileReferenceDB> zFRefs = conn.Query<FileReferenceDB>("select FileReferenceDB.* from VRZoneObservationDB inner join FileReferenceDB on VRZoneObservationDB.fileReferenceIDField = FileReferenceDB.fileReferenceID where FileReferenceDB.haveFile=0");

            foreach (FileReferenceDB result in z1Refs)
            {
                if (!refs.Any(t => t.fileReferenceID == result.fileReferenceID))
                {
                    refs.Add(result);
                }
            }
            foreach (FileReferenceDB result in z2Refs)
            {
                if (!refs.Any(t => t.fileReferenceID == result.fileReferenceID))
                {
                    refs.Add(result);
                }
            }
            foreach (FileReferenceDB result in z3Refs)
            {
                if (!refs.Any(t => t.fileReferenceID == result.fileReferenceID))
                {
                    refs.Add(result);
                }
            }
            foreach (FileReferenceDB result in z4Refs)
            {
                if (!refs.Any(t => t.fileReferenceID == result.fileReferenceID))
                {
                    refs.Add(result);
                }
            }
            foreach (FileReferenceDB result in z5Refs)
            {
                if (!refs.Any(t => t.fileReferenceID == result.fileReferenceID))
                {
                    refs.Add(result);
                }
            }
            foreach (FileReferenceDB result in zFRefs)
            {
                if (!refs.Any(t => t.fileReferenceID == result.fileReferenceID))
                {
                    refs.Add(result);
                }
            }
            return refs;
        }


        /// <summary>
        /// Marks the reference as downloaded on both the passed object and its row. From then on
        /// the download queries skip it, and deleteLocalFiles includes it.
        /// </summary>
        public void setFileReferenceHaveFile(FileReferenceDB fileReferene)
        {
            DatabaseWrapper conn = getCon();
            fileReferene.haveFile = true;
            conn.Update<FileReferenceDB>(fileReferene);
        }

        /// <summary>
        /// First reference with the id, or null.
        /// </summary>
        public FileReferenceDB getFileReference(string fileReferenceID)
        {
            DatabaseWrapper conn = getCon();
            List<FileReferenceDB> list = conn.Query<FileReferenceDB>("select * from FileReferenceDB where fileReferenceID=?", fileReferenceID);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        /// <summary>
        /// All herbicides, in the order SQLite returns them.
        /// </summary>
        public List<HerbicideDB> selectHerbicide()
        {
            DatabaseWrapper conn = getCon();
            return conn.Query<HerbicideDB>("select * from HerbicideDB");
        }

        /// <summary>
        /// Returns a herbicide only when exactly one row matches; none or several give null, which
        /// the name-fill methods above treat as not found.
        /// </summary>
        public HerbicideDB getHerbicide(string herbicideID)
        {
            DatabaseWrapper conn = getCon();
            List<HerbicideDB> list = conn.Query<HerbicideDB>("select * from HerbicideDB where herbicideID=?", herbicideID);
            if (list.Count == 1)
            {
                return list[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Inserts a rate row under the caller's id as given; no upload is queued, unlike the
        /// contact and user-note methods.
        /// </summary>
        public void insertHerbicideRate(string herbicideRateID, string herbicideID, double herbicideRate, string herbicideRateUnit)
        {
            DatabaseWrapper conn = getCon();
            HerbicideRateDB hr = new HerbicideRateDB();
            hr.herbicideRateID = herbicideRateID;
            hr.herbicideID = herbicideID;
            hr.herbicideRate = herbicideRate;
            hr.herbicideRateUnit = herbicideRateUnit;
            conn.Insert<HerbicideRateDB>(hr);
        }

        public List<HerbicideRateDB> selectHerbicideRate(string herbicideID)
        {
            DatabaseWrapper conn = getCon();
            return conn.Query<HerbicideRateDB>("select * from HerbicideRateDB where herbicideID=?", herbicideID);
        }

        /// <summary>
        /// sortOrder stores the DateTime's tick count, so ordering by that column follows the
        /// dates: a later DateTime always gives the larger number.
        /// </summary>
        public void insertHerbidcideRateUnit(string herbicideRateUnitID, string unitOf, string unitPer, string unit, DateTime sortOrder)
        {
            DatabaseWrapper conn = getCon();
            HerbicideRateUnitDB hru = new HerbicideRateUnitDB();
            hru.herbicideRateUnitID = herbicideRateUnitID;
            hru.unitOf = unitOf;
            hru.unitPer = unitPer;
            hru.unit = unit;
            hru.sortOrder = sortOrder.Ticks;
            conn.Insert<HerbicideRateUnitDB>(hru);
        }

        /// <summary>
        /// All herbicide rate units, unsorted.
        /// </summary>
        public List<HerbicideRateUnitDB> selectHerbicideRateUnit()
        {
            DatabaseWrapper conn = getCon();
            return conn.Query<HerbicideRateUnitDB>("select * from HerbicideRateUnitDB ");
        }

        //UserNoteDB usernote required functions
        public void insertUserNote(UserNoteDB note)
        {
            // Saves the note and queues it. Because addUploadString overwrites a queued row with
            // the same id, an insert followed by updates before a sync uploads only the latest
            // JSON.
            DatabaseWrapper conn = getCon();
            conn.Insert<UserNoteDB>(note);
            addUploadString(UserNoteDB_Sync.toJsonObject(note, false), note.userNoteID, typeof(UserNoteDB).ToString());
        }

        /// <summary>
        /// Same pattern for an existing note; the queued row for its id is replaced, not
        /// duplicated.
        /// </summary>
        public void updateUserNote(UserNoteDB note)
        {
            DatabaseWrapper conn = getCon();
            conn.Update<UserNoteDB>(note);
            addUploadString(UserNoteDB_Sync.toJsonObject(note, false), note.userNoteID, typeof(UserNoteDB).ToString());
        }

        //Farm required functions
        public FarmDB AddNewFarm(string FarmID, string FarmName, string Location, ContactDB contactDB)
        {
            // Creates a farm with zero acres and saves it through FarmDB_Manager against the
            // database held in the shared navigation state, which need not be this instance. It
            // then gives the contact every listed role and whole-farm permission on the new farm,
            // and returns the FarmDB object it built.
            FarmDB newFarmDB = new FarmDB
            {
                farmID = FarmID,
                farmName = FarmName,
                location = Location,
                acres = 0
            };

            FarmDB_Manager.Save(newFarmDB, Global.navigationState.userDatabase);

            FarmContactDB_Manager.Save(new FarmContactDB
            {
                farmID = FarmID,
                contactID = contactDB.contactID,
                isFarmer = true,                        //User can be part of an organization not an individual
                isFertilizerOperator = true,            //User can be part of an organization not an individual
                isFieldOperator = true,                //User can be part of an organization not an individual
                isFieldScoutingOperator = true,
                isHarvester = true,                     //Grain Cart
                isSeederOperator = true,                //* Will default to individual is the person doing this
                isSoilTestOperator = true,
                isSprayOperator = true,                 //* Will default to individual is the person doing this
                isVariableRateOperator = true,          //Combine?
                wholeFarmPermission = true
            });
            return newFarmDB;
        }

        /// <summary>
        /// All farms ordered by farmName.
        /// </summary>
        public List<FarmDB> Farms()
        {
            List<FarmDB> farms = new List<FarmDB>();
            DatabaseWrapper conn = getCon();
            return conn.Query<FarmDB>("select * from FarmDB order by farmName");
        }

        /*
        Used to update default database this is copied to users when login.
         */
        public bool SaveAsDefaultDB(ClientDeviceUserDB clientDeviceUserDb)
        {
            // Makes a default database from this user's file. It copies the file beside itself as
            // DefaultUserDB.db, writes the general-information sync time to DefaultUserDB.txt, and
            // strips user data from the copy. Returns true only when the stripping completes; any
            // exception is logged and gives false.
            var success = false;
            try
            {
                var filePath = DBPath();
                var directory = Path.GetDirectoryName(filePath);
                // Both output files go in the same directory as the user's database. An existing
                // DefaultUserDB.db is deleted first because File.Copy without overwrite throws
                // when the target exists.
                var targetPath = Path.Combine(directory, "DefaultUserDB.db");
                var textFilePath = Path.Combine(directory, "DefaultUserDB.txt");
                if (File.Exists(targetPath))
                {
                    File.Delete(targetPath);
                    Thread.Sleep(500);
                }
                File.Copy(filePath, targetPath);
                // The sync time read from the global database is written to the text file and
                // later seeded into the copy's DeviceDB, so the shipped file and its recorded time
                // agree.
                var lastSyncTimeGeneralInformation = ClientDeviceUserDB_Manager.getLastSyncTime(clientDeviceUserDb,Global.navigationState.globalDatabase, ChangesType.General);
                File.WriteAllText(textFilePath, "lastSyncTimeGeneralInformation=" + lastSyncTimeGeneralInformation);

                success = ClearDatabaseOfNonGeneralInformation(targetPath, lastSyncTimeGeneralInformation);

            }
            catch (Exception e)
            {
                Global.Logger?.LogError(e.ToString());
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Opens the copied file with its own sqlite-net connection, outside
        /// DatabaseWrapper_Controller, and disposes it at the end of the using block so the file is
        /// closed. The copy keeps one fresh, unregistered DeviceDB row, and every table listed
        /// loses its rows. Reference tables not listed, such as CropDB, HerbicideDB, WeedDB and
        /// FertilizerDB, keep their contents as the general information of the default file.
        /// </summary>
        private bool ClearDatabaseOfNonGeneralInformation(string dbpath, string lastSyncTimeGeneralInformation)
        {
            var success = false;
            // The second argument is sqlite-net's storeDateTimeAsTicks flag, so DateTime values on
            // this connection are stored as ticks.
            using (SQLite.SQLiteConnection sqliteDb = new SQLite.SQLiteConnection(dbpath, true))
            {
                //Empty DeviceDB Table
                sqliteDb.ClearTableData<DeviceDB>();

                // Same seeding as copyDatabase: a new random deviceID, not registered, and
                // lastSyncTime "0", with general information starting from the time passed in.
                DeviceDB deviceDB = new DeviceDB();
                deviceDB.deviceID = Guid.NewGuid().ToString();
                deviceDB.haveRegister = 0; //0 - No, 1 - Yes
                deviceDB.lastSyncTime = "0"; //* Set to zero to download all data to device from list ChangesType
                deviceDB.lastSyncTimeGeneralInformation = lastSyncTimeGeneralInformation;

                sqliteDb.Insert(deviceDB);

                // From here on the per-user, farm, observation, messaging and pricing tables are
                // emptied.
                sqliteDb.ClearTableData<UserDB>();

                sqliteDb.ClearTableData<BlendDB>();
                sqliteDb.ClearTableData<ContactDB>();
                sqliteDb.ClearTableData<CropPlantingDB>();
                sqliteDb.ClearTableData<CropPlantingVarietyDB>();
                sqliteDb.ClearTableData<CropPlantingYieldDB>();
                sqliteDb.ClearTableData<FarmDB>();
                sqliteDb.ClearTableData<FarmContactDB>();
                sqliteDb.ClearTableData<FarmFieldSettingDB>();
                sqliteDb.ClearTableData<FieldDB>();
                sqliteDb.ClearTableData<FieldMapDB>();
                sqliteDb.ClearTableData<FieldOperationDB>();
                sqliteDb.ClearTableData<FieldOperationBlendDB>();
                sqliteDb.ClearTableData<FieldOperationFertilizerDB>();
                sqliteDb.ClearTableData<FieldOperationFieldWorkDB>();
                sqliteDb.ClearTableData<FieldOperationProductDB>();
                sqliteDb.ClearTableData<FieldOperationSeedRateDB>();
                sqliteDb.ClearTableData<FieldWorkOrderDB>();
                sqliteDb.ClearTableData<FieldWorkOrderBlendDB>();
                sqliteDb.ClearTableData<FieldWorkOrderFertilizerDB>();
                sqliteDb.ClearTableData<FieldWorkOrderFieldWorkDB>();
                sqliteDb.ClearTableData<FieldWorkOrderProductDB>();
                sqliteDb.ClearTableData<FieldWorkOrderSeedRateDB>();
                sqliteDb.ClearTableData<FileReferenceDB>();
                sqliteDb.ClearTableData<NoteDB>();
                sqliteDb.ClearTableData<NoteFileDB>();
                sqliteDb.ClearTableData<UploadQueueDB>();
                sqliteDb.ClearTableData<UserNoteDB>();
                sqliteDb.ClearTableData<FieldWorkOrderPriorityDB>();
                sqliteDb.ClearTableData<TableDataRequestDB>();
                sqliteDb.ClearTableData<FieldOperationHarvestDB>();
                sqliteDb.ClearTableData<FieldWorkOrderHarvestDB>();
                sqliteDb.ClearTableData<CropHealthObservationDetailDB>();
                sqliteDb.ClearTableData<DiseaseObservationDetailDB>();
                sqliteDb.ClearTableData<InsectObservationDetailDB>();
                sqliteDb.ClearTableData<WeedObservationDB>();
                sqliteDb.ClearTableData<WeedObservationDetailDB>();
                sqliteDb.ClearTableData<WeedObservationRequestDB>();
                sqliteDb.ClearTableData<WeedObservationCropStageDB>();
                sqliteDb.ClearTableData<FarmZoneConfigDB>();
                sqliteDb.ClearTableData<SoilTestDB>();
                sqliteDb.ClearTableData<TissueTestDB>();
                sqliteDb.ClearTableData<SoilTestSampleNameDB>();
                sqliteDb.ClearTableData<TissueTestSampleNameDB>();
                sqliteDb.ClearTableData<ReleaseNoteDB>();
                sqliteDb.ClearTableData<EquipmentDB>();
                sqliteDb.ClearTableData<EquipmentFuelDB>();
                sqliteDb.ClearTableData<EquipmentMaintenanceDB>();
                sqliteDb.ClearTableData<FarmEquipmentDB>();
                sqliteDb.ClearTableData<CompanyDB>();
                sqliteDb.ClearTableData<GPSLocationDB>();
                sqliteDb.ClearTableData<FarmSeedRateCalcDB>();
                sqliteDb.ClearTableData<FieldVRDefaultsDB>();
                sqliteDb.ClearTableData<VRZoneObservationDB>();
                sqliteDb.ClearTableData<SoilSurveyPolygonCacheDB>();
                sqliteDb.ClearTableData<Map3DDB>();
                sqliteDb.ClearTableData<ProductMixDB>();
                sqliteDb.ClearTableData<ProductMixProductDB>();
                sqliteDb.ClearTableData<ConversationDB>();
                sqliteDb.ClearTableData<ConversationUnsentDB>();
                sqliteDb.ClearTableData<ConversationPostDB>();
                sqliteDb.ClearTableData<ConversationShareDB>();
                sqliteDb.ClearTableData<ConversationTagDB>();
                sqliteDb.ClearTableData<ConversationUserDB>();
                sqliteDb.ClearTableData<MessagingSettingsDB>();
                sqliteDb.ClearTableData<TaggedPointDB>();
                sqliteDb.ClearTableData<CompanyFarmSoilSamplingNoteDB>();
                sqliteDb.ClearTableData<FieldWorkOrderSoilTestDB>();
                sqliteDb.ClearTableData<CompanySoilSamplePackageDB>();
                sqliteDb.ClearTableData<FieldRegionDB>();
                sqliteDb.ClearTableData<VariableRatePrescriptionDB>();
                sqliteDb.ClearTableData<CompanyVRLegendDB>();
                sqliteDb.ClearTableData<FertilityPlanDB>();
                sqliteDb.ClearTableData<FertilityPlanBlendDB>();
                sqliteDb.ClearTableData<FertilityPlanCropPlantingDB>();
                sqliteDb.ClearTableData<FertilityPlanCropPlantingBlendDB>();
                sqliteDb.ClearTableData<FertilityPlanFieldWorkOrderDB>();
                sqliteDb.ClearTableData<ProductPriceDB>();
                sqliteDb.ClearTableData<PriceListDB>();
                sqliteDb.ClearTableData<PriceListPermissionDB>();

                // VACUUM rewrites the file without the pages freed by the deletes, so the saved
                // default shrinks to the data that remains.
                sqliteDb.Vacuum();
                success = true;
            }
            // Reached only when no call above threw; an exception leaves this method, and
            // SaveAsDefaultDB then reports false.
            return success;
        }
    }
}
