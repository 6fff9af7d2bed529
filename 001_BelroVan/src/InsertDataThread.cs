/*
 * Drains a shared queue of downloaded sync batches on a worker thread and applies each change to
 * the local store. insertData2 loops: under a Monitor lock on the queue it checks for work, blocks
 * on the AutoResetEvent while the queue is empty, and exits once the queue is empty and
 * StopWhenDone is set, polling a cancellation token between steps. Each dequeued
 * InsertionQueueItem either marks a single table as downloaded or has its JSON change strings
 * parsed, counted and handed to ProcessObject. ProcessObject switches on the ObjectType string to
 * bump a SyncResult counter and call the matching static sync routine, often through a modify*
 * wrapper, while acknowledgement entries record queue sequence positions instead of data.
 */
using System;
using System.Collections;
using System.Threading;
using System.Json;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
    /// <summary>
    /// A thread that inserts the data returned from SyncServer.updateData()
    /// </summary>
    public class InsertDataThread
    {
        /// <summary>
        /// Work queue shared with whoever produces InsertionQueueItem batches. This class takes a
        /// Monitor lock on the queue object itself around every Count check and Dequeue, so a
        /// producer has to lock the same object when enqueueing for those checks to see a
        /// consistent count. The queue is non-generic; every dequeued entry is cast to
        /// InsertionQueueItem, so an entry of any other type throws and ends the loop through the
        /// catch in insertData2.
        /// </summary>
        private Queue theQueue;
        /// <summary>
        /// Event the worker blocks on when it finds the queue empty and StopWhenDone is false. An
        /// AutoResetEvent releases one waiter per Set and then resets itself, so the producer must
        /// signal it after each enqueue, and also after setting StopWhenDone or cancelling, because
        /// WaitOne here takes no timeout or token and nothing else wakes the thread.
        /// </summary>
        private AutoResetEvent waitHandle;

        /// <summary>
        /// One lock object guards both _RequestsProcessing and _StopWhenDone, so reads and writes
        /// of either flag from another thread see the value last written under the lock.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Backing field for RequestsProcessing; only touched through the property so every access
        /// goes through _lock.
        /// </summary>
        private bool _RequestsProcessing;
        /// <summary>
        /// Becomes true the first time an item is dequeued and stays true across later items and
        /// idle waits; it is set back to false only by the final statement of insertData2, which
        /// runs after a normal stop or a caught exception but not after a cancellation return.
        /// </summary>
        public bool RequestsProcessing
        {
            get
            {
                // The value is copied into a local inside the lock and returned after the lock is
                // released, so the caller never holds _lock.
                bool result = false;
                lock (_lock)
                {
                    result = _RequestsProcessing;
                }
                return result;
            }
            set
            {
                lock (_lock)
                {
                    _RequestsProcessing = value;
                }
            }
        }

        /// <summary>
        /// Counts every change string read from the queue, acknowledgement entries included, unlike
        /// syncStatus.recordsProcessed. It starts at 0 from the constructor and is incremented only
        /// on the worker thread without locking.
        /// </summary>
        public int totalObjectsDownload { get; set; }
        /// <summary>
        /// Per-type tallies filled in by ProcessObject and printed by WriteToDebug when insertData2
        /// finishes. Types with no case land in totalOther; some handled types are not counted at
        /// all.
        /// </summary>
        public SyncResult syncResult = new SyncResult();

        /// <summary>
        /// Shared progress object; its recordsProcessed is incremented once per non-acknowledgement
        /// change as the changes are read.
        /// </summary>
        private SyncStatus syncStatus;
        /// <summary>
        /// Polled before waiting, after waking, and before each change. A request that arrives
        /// while the thread is inside WaitOne is only seen once the event is signalled.
        /// </summary>
        private CancellationToken cancellationToken;

        /// <summary>
        /// Passed through to setLastSyncTime when a SyncAck entry is processed; no other code here
        /// uses it.
        /// </summary>
        private GlobalDatabase globalDatabase;
        /// <summary>
        /// Passed through to setLastSyncTime with globalDatabase for SyncAck entries only.
        /// </summary>
        private ClientDeviceUserDB clientDeviceUserDB;

        /// <summary>
        /// Employeed to shut down the thread permanently when all the data has been downloaded for syncing.
        /// </summary>
        private bool _StopWhenDone;
        /// <summary>
        /// Consulted only when the queue is found empty, so anything already queued is drained
        /// first. For example, with three items queued and StopWhenDone already true, all three are
        /// processed and the loop ends on the fourth pass when Count is 0. Setting it while the
        /// worker is blocked in WaitOne has no effect until waitHandle is signalled.
        /// </summary>
        public bool StopWhenDone
        {
            get
            {
                bool result = false;
                lock (_lock)
                {
                    result = _StopWhenDone;
                }
                return result;
            }
            set
            {
                lock (_lock)
                {
                    _StopWhenDone = value;
                }
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public InsertDataThread(Queue theQueue, AutoResetEvent waitHandle, SyncStatus syncStatus, GlobalDatabase globalDatabase, ClientDeviceUserDB clientDeviceUserDB, CancellationToken cancellationToken)
        {
            // Only stores its arguments and zeroes the download counter; no work starts until some
            // thread calls insertData.
            this.cancellationToken = cancellationToken;
            this.theQueue = theQueue;
            this.waitHandle = waitHandle;
            totalObjectsDownload = 0;
            this.syncStatus = syncStatus;
            this.globalDatabase = globalDatabase;
            this.clientDeviceUserDB = clientDeviceUserDB;
        }

        /// <summary>
        /// Run() created from the thread
        /// </summary>
        public void insertData()
        {
            // Entry point used as the thread body; all the work is in insertData2.
            this.insertData2();
        }

        /// <summary>
        /// Runs until the queue is empty with StopWhenDone set, until cancellation, or until any
        /// exception. Each pass makes two separate locked visits to the queue: the first decides
        /// whether to stop or wait, the second rechecks Count and dequeues, because the lock is
        /// released in between and the count can change while it is not held.
        /// </summary>
        public void insertData2()
        {
            try
            {
                // Set only in the empty-queue branch when StopWhenDone is true; the rest of the
                // current pass still runs before the while condition is re-tested.
                bool theDone = false;
                while (theDone == false)
                {
                    // Let's make sure we haven't been cancelled while sleeping.

                    if (cancellationToken.IsCancellationRequested) return;

                    // Monitor.Enter and Monitor.Exit are paired by hand on each branch below, so
                    // every path out of this block must release the queue exactly once.
                    Monitor.Enter(theQueue);
                    if (theQueue.Count == 0)
                    {
                        // The lock is dropped before blocking so a producer can take it to enqueue
                        // and then signal waitHandle.
                        Monitor.Exit(theQueue);

                        if (StopWhenDone)
                        {
                            // Even after this, the second visit below still dequeues if an item
                            // slipped in after the lock was released, so that item is processed
                            // before the loop exits.
                            theDone = true;
                            Console.WriteLine("InsertDataThread->insertData Stopping");
                        }
                        else
                        {
                            // Blocks until waitHandle is signalled. A signal with nothing queued,
                            // such as one sent to deliver StopWhenDone, just falls through to an
                            // empty recheck and the loop goes round again.
                            waitHandle.WaitOne();
                        }
                    }
                    else
                    {
                        // Work is present; the lock is released here and taken again below, where
                        // Count is checked a second time.
                        Monitor.Exit(theQueue);
                    }

                    // Let's make sure we haven't been cancelled while sleeping.

                    if (cancellationToken.IsCancellationRequested) return;

                    // Stays null when the recheck finds the queue empty, in which case nothing
                    // further happens this pass.
                    InsertionQueueItem insertionQueueItem = null;
                    Monitor.Enter(theQueue);
                    // Rechecked because the queue may have changed while the lock was not held,
                    // for instance after a wake-up that delivered no item.
                    if (theQueue.Count > 0)
                    {
                        // Marked before the dequeue and never cleared per item, so observers see
                        // true from the first batch until the method ends.
                        RequestsProcessing = true;
                        insertionQueueItem = (InsertionQueueItem)theQueue.Dequeue();
                        // The lock is released before any parsing or database work, so producers
                        // can keep enqueueing while this batch is applied.
                        Monitor.Exit(theQueue);

                        // Handle a single table that was already download which has not information inside
                        // it. This logic assume that the single table downloaded was later updated. You
                        // know you have this case when you are downloading a single table but the table
                        // data itself is empty. This means that the single table download was returned BEFORE
                        // the update that has changed it.
                        if (insertionQueueItem.itemType == InsertionQueueItemType.SingleTableDownloaded)
                        {
                            // A SingleTableDownloaded item only records the downloaded flag for
                            // the named table; its changes list is not read and no counters move.
                            TableDataRequestDB_Manager.SetAllDownloaded(insertionQueueItem.singleTableName, insertionQueueItem.SetDownloaded);
                        }
                        else
                        {
                            // For a single-table batch the target sequence is stored before the
                            // changes are applied, so it is already in place when the trailing
                            // SyncAck2 entry stores the reached sequence.
                            if (insertionQueueItem.singleTable == true)
                            {
                                TableDataRequestDB_Manager.SetTargetQueueSeq(insertionQueueItem.singleTableName, insertionQueueItem.MaxQueueSeq);
                            }

                            // Changes are applied in list order, which matters for entries of
                            // related types within one batch.
                            foreach (string oneChange in insertionQueueItem.changes)
                            {
                                // Cancelling here drops the rest of this item's changes; the item
                                // has already been taken off the queue, so those changes are not
                                // retried by this loop.
                                if (cancellationToken.IsCancellationRequested) return;

                                // Each change is a JSON string holding a Version object and a
                                // VersionedObject. A string that fails to parse throws, which ends
                                // the whole loop through the catch below rather than skipping the
                                // one entry.
                                JsonValue jsonProduct = JsonValue.Parse(oneChange);
                                JsonValue version = jsonProduct["Version"];
                                JsonValue versionedObject = jsonProduct["VersionedObject"];

                                string ObjectType = (string)version["ObjectType"];

                                // Both counters move before the change is dispatched. For a batch
                                // of five changes where the last is a SyncAck,
                                // totalObjectsDownload rises by 5 and recordsProcessed by 4.
                                ++totalObjectsDownload;
                                // The comparison is exact and case-sensitive, so only these two
                                // spellings are excluded from recordsProcessed.
                                if (ObjectType != "SyncAck" && ObjectType != "SyncAck2")
                                {
                                    syncStatus.recordsProcessed++;
                                }

                                // Reads the same ObjectType key as above; the type name, both JSON
                                // parts and the owning item go to the dispatcher, which needs the
                                // item for the acknowledgement cases.
                                string theObjectType = (string)version["ObjectType"];
                                ProcessObject(theObjectType, version, versionedObject, insertionQueueItem);
                            }
                        }
                    }
                    else
                    {
                        // Nothing to take after the recheck; release and start the next pass.
                        Monitor.Exit(theQueue);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from parsing, a cast or a sync routine stops the worker
                // permanently; items still in the queue stay there. Control then continues to the
                // completion steps below.
                Global.Logger?.LogInformation("Error in SyncServer.updateData(): + " + e.ToString());
            }
            // Reached after a normal stop or a caught exception; each cancellation check above
            // returns from inside the try and skips this line and the two after it.
            Global.Logger?.LogInformation("SyncServer updateData() complete");

            // Dumps the per-type tallies gathered by ProcessObject during this run.
            syncResult.WriteToDebug();

            // Cleared only here, so it reads false again only once the worker has finished by
            // stopping or by an exception.
            RequestsProcessing = false;
        }

        /// <summary>
        /// Dispatches one parsed change by its ObjectType. Most cases increment one SyncResult
        /// counter and then, for types stored locally, pass version and versionedObject to a static
        /// sync routine, either directly or through a modify* wrapper. Each such call casts both
        /// values to JsonObject, so a value that is not a JSON object throws and the exception ends
        /// the loop in insertData2.
        /// </summary>
        void ProcessObject(string ObjectType, JsonValue version, JsonValue versionedObject, InsertionQueueItem insertionQueueItem)
        {
            // A switch on a string matches ordinally, so names must match exactly: "Blend" would
            // not hit "blend" and would fall to the default case. The two acknowledgement types
            // use mixed case while the rest are lower case.
            switch (ObjectType)
            {
                // Count first, then apply; if the sync call throws, the counter has still been
                // incremented.
                case "blend":
                    syncResult.totalBlend++;
                    modifyBlend(version, versionedObject);
                    break;

                // Cases written on one line like this only tally the type; nothing is written to
                // the local store for them.
                case "additive": syncResult.totalAdditive++; break;
                case "additiverate": syncResult.totalAdditiveRate++; break;
                case "address": syncResult.totalAddress++; break;
                case "adjacentcropreport": syncResult.totalAdjacentCropReport++; break;
                case "adjacentcropreportpdf": syncResult.totalAdjacentCropReportPDF++; break;
                case "adjacentcropreportfile": syncResult.totalAdjacentCropReportFile++; break;
                case "adjacentcroptype": syncResult.totalAdjacentCropType++; break;

                // Cases with a bare break neither count nor apply nor reach the default, so these
                // types are silently consumed and do not show in totalOther.
                case "aircart":
                    break;

                case "aircartmachinecontroller":
                    break;

                case "aircarttankconfiguration":
                    break;

                case "aircarttemplate": syncResult.totalAirCartTemplates++; break;
                case "aircarttemplatetankconfiguration": syncResult.totalAirCartTemplateTankConfigurations++; break;
                case "aircarttemplatemachinecontroller": syncResult.totalAirCartTemplateMachineControllers++; break;

                case "airdrill":
                    break;

                case "airdrillconfig":
                    break;

                case "airdrilltemplate": syncResult.totalAirDrillTemplates++; break;
                case "airdrilltype": syncResult.totalAirDrillTypes++; break;
                case "airdrillopenertype": syncResult.totalAirDrillOpenerTypes++; break;
                case "airdrillopenerwidth": syncResult.totalAirDrillOpenerWidths++; break;
                case "airdrillpackertype": syncResult.totalAirDrillPackerTypes++; break;
                case "airdrillfertplacement": syncResult.totalAirDrillFertPlacements++; break;
                case "airdrilltemplatetankconfiguration": syncResult.totalAirDrillTemplateTankConfigurations++; break;
                case "airdrilltemplatemachinecontroller": syncResult.totalAirDrillTemplateMachineControllers++; break;
                case "baymap":
                    syncResult.totalBayMaps++;
                    break;
                // Goes straight to the static sync routine with both values cast to JsonObject,
                // instead of through a modify* wrapper as blend does; either path ends in a sync
                // call taking the same two objects.
                case "company":
                    syncResult.totalCompany++;
                    CompanyDB_Sync.companySyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                // Counted only; no sync routine is called for this type.
                case "companyaddress":
                    syncResult.totalCompanyAddress++;
                    break;

                case "companycontactrole": syncResult.totalCompanyContactRole++; break;
                case "companyequipment": syncResult.totalCompanyEquipment++; break;
                case "companyfarmpermission": syncResult.totalCompanyFarmPermission++; break;

                case "companyfarmsoilsamplingnote":
                    syncResult.totalCompanyFarmSoilSamplingNote++;
                    CompanyFarmSoilSamplingNoteDB_Sync.companyFarmSoilSamplingNoteSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "companysoilsamplepackage":
                    syncResult.totalCompanySoilSamplePackage++;
                    CompanySoilSamplePackage_Sync.companySoilSamplePackageSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "companyvrlegend":
                    syncResult.totalCompanyVRLegend++;
                    CompanyVRLegendDB_Sync.companyVRLegendSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                // This run of cases is accepted without counting or applying, which keeps these
                // types out of the default branch and its error log.
                case "companycropsetting": break;
                case "companyfarmresponsibility": break;
                case "companyfarmrxoperation": break;
                case "companyfarmrxandreportsnote": break;
                case "companyvrcroptype": break;
                case "companysalesregion": break;
                case "companyfarmresponsibilitynote": break;
                case "companyfarmmappingnote": break;
                case "companysalesregioncontact": break;
                case "companycrophealth": break;
                case "companyfertilizerlimit": break;

                // The wrapper path: modifyContact performs the same pair of casts before calling
                // the contact sync routine.
                case "contact":
                    syncResult.totalContact++;
                    modifyContact(version, versionedObject);
                    break;

                case "crop":
                    syncResult.totalCrop++;
                    modifyCrop(version, versionedObject);
                    break;

                case "cropdevelopmentstage":
                    syncResult.totalCropDevelopmentStage++;
                    modifyCropDevelopmentStage(version, versionedObject);
                    break;

                case "cropdisease":
                    syncResult.totalCropDisease++;
                    modifyCropDisease(version, versionedObject);
                    break;

                case "cropdiseaseseverity":
                    syncResult.totalCropDiseaseSeverity++;
                    modifyCropDiseaseSeverity(version, versionedObject);
                    break;

                case "cropgroup": syncResult.totalCropGroup++; break;

                case "crophealth":
                    syncResult.totalCropHealth++;
                    modifyCropHealth(version, versionedObject);
                    break;

                case "crophealthobservationdetail":
                    syncResult.totalCropHealthObservationDetail++;
                    modifyCropHealthObservationDetail(version, versionedObject);
                    break;

                case "cropinsect":
                    syncResult.totalCropInsect++;
                    modifyCropInsect(version, versionedObject);
                    break;

                case "cropinsectseverity":
                    syncResult.totalCropInsectSeverity++;
                    modifyCropInsectSeverity(version, versionedObject);
                    break;

                case "cropplanting":
                    syncResult.totalCropPlanting++;
                    modifyCropPlanting(version, versionedObject);
                    break;

                case "cropplantingvariety":
                    syncResult.totalCropPlantingVariety++;
                    modifyCropPlantingVariety(version, versionedObject);
                    break;

                case "cropplantingyield":
                    syncResult.totalCropPlantingYield++;
                    modifyCropPlantingYield(version, versionedObject);
                    break;

                case "cropreport": syncResult.totalCropReport++; break;
                case "cropreportfield": syncResult.totalCropReportField++; break;
                case "cropreportfile": syncResult.totalCropReportFile++; break;
                case "cropreportpdf": syncResult.totalCropReportPDF++; break;

                case "cropstage":
                    syncResult.totalCropStage++;
                    modifyCropStage(version, versionedObject);
                    break;

                case "cropvariety":
                    syncResult.totalCropVariety++;
                    modifyCropVariety(version, versionedObject);
                    break;

                // Zone configuration types are applied directly by their own sync routines, with
                // no wrapper in between.
                case "cropvarietyzoneconfig":
                    syncResult.totalCropVarietyZoneConfig++;
                    CropVarietyZoneConfigDB_Sync.cropVarietyZoneConfigSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "cropzoneconfig":
                    syncResult.totalCropZoneConfig++;
                    CropZoneConfigDB_Sync.cropZoneConfigSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "diseaseobservationdetail":
                    syncResult.totalDiseaseObservationDetail++;
                    modifyDiseaseObservationDetail(version, versionedObject);
                    break;

                case "diseaseseverity":
                    syncResult.totalDiseaseSeverities++;
                    DiseaseSeverityDB_Sync.diseaseSeveritySyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "equipment":
                    syncResult.totalEquipment++;
                    EquipmentDB_Sync.EquipmentSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "equipmentfuel":
                    syncResult.totalEquipmentFuel++;
                    EquipmentFuelDB_Sync.EquipmentFuelSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "equipmentmachinecontroller": syncResult.totalEquipmentMachineController++; break;

                case "equipmentmaintenance":
                    syncResult.totalEquipmentMaintenance++;
                    EquipmentMaintenanceDB_Sync.EquipmentMaintenanceSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "equipmentmanufacturer":
                    syncResult.totalEquipmentManufacturers++;
                    EquipmentManufacturerDB_Sync.EquipmentManufacturerSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "equipmenttype":
                    syncResult.totalEquipmentType++;
                    EquipmentTypeDB_Sync.EquipmentTypeSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "equipmentvariablerateprescription": syncResult.totalEquipmentVariableRatePrescription++; break;

                case "farm":
                    syncResult.totalFarm++;
                    modifyFarm(version, versionedObject);
                    break;

                case "farmcontact":
                    syncResult.totalFarmContact++;
                    modifyFarmContact(version, versionedObject);
                    break;

                case "farmcontactnotification":
                    syncResult.totalFarmContactNotification++;
                    break;

                // Accepted without counting or applying, like the other bare-break cases.
                case "farmcontactrole": break;

                case "farmequipment":
                    syncResult.totalFarmEquipment++;
                    FarmEquipmentDB_Sync.FarmEquipmentSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "farmfertilizerratelimit": break;

                case "farmfieldsetting":
                    syncResult.totalFarmFieldSetting++;
                    modifyFarmFieldSetting(version, versionedObject);
                    break;

                case "farmmap":
                    syncResult.totalFarmMap++;
                    break;

                case "farmseedingrate": break;

                case "farmseedratecalc":
                    syncResult.totalFarmSeedRateCalcs++;
                    FarmSeedRateCalcDB_Sync.farmSeedRateCalcSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "farmsubscriber": syncResult.totalFarmSubscriber++; break;

                case "farmzoneconfig":
                    syncResult.totalFarmZoneConfig++;
                    FarmZoneConfigDB_Sync.farmZoneConfigSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "fertilityplan":
                    syncResult.totalFertilityPlan++;
                    FertilityPlanDB_Sync.fertilityPlanSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "fertilityplanblend":
                    syncResult.totalFertilityPlan++;
                    FertilityPlanBlendDB_Sync.fertilityPlanBlendSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "fertilityplancropplanting":
                    syncResult.totalFertilityPlanCropPlanting++;
                    FertilityPlanCropPlantingDB_Sync.fertilityPlanCropPlantingSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "fertilityplancropplantingblend":
                    syncResult.totalFertilityPlanCropPlantingBlend++;
                    FertilityPlanCropPlantingBlendDB_Sync.fertilityPlanCropPlantingBlendSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "fertilityplanfieldworkorder":
                    syncResult.totalFertilityPlanFieldWorkOrder++;
                    FertilityPlanFieldWorkOrderDB_Sync.fertilityPlanFieldWorkOrderSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "fertilityplanfertilizerworkorder": syncResult.totalFertilityPlanFertilizerWorkOrder++; break;
                case "fertilityplanfield": syncResult.totalFertilityPlanField++; break;
                case "fertilityplanreportpdf": syncResult.totalFertilityPlanReportPDF++; break;

                case "fertilizer":
                    syncResult.totalFertilizer++;
                    modifyFertilizer(version, versionedObject);
                    break;

                case "fertilizerapplicatortype": break;
                case "fertilizermeter": break;
                case "fertilizermetertype": break;

                case "fertilizerrateunit":
                    syncResult.totalFertilizerRateUnit++;
                    modifyFertilizerRateUnit(version, versionedObject);
                    break;
                // Like the air cart and air drill cases, fertilizingunit and fertilizingunitconfig
                // are consumed without counting or applying.
                case "fertilizingunit":
                    break;

                case "fertilizingunitconfig":
                    break;

                case "field":
                    syncResult.totalField++;
                    modifyField(version, versionedObject);
                    break;

                case "fieldowner": break;
                case "fieldhistoryreport": syncResult.totalFieldHistoryReport++; break;
                case "fieldhistoryreportfield": syncResult.totalFieldHistoryReportField++; break;
                case "fieldhistoryreportfile": syncResult.totalFieldHistoryReportFile++; break;
                case "fieldhistoryreportpdf": syncResult.totalFieldHistoryReportPDF++; break;

                case "fieldoperation":
                    syncResult.totalFieldOperation++;
                    modifyFieldOperation(version, versionedObject);
                    break;

                case "fieldoperationblend":
                    syncResult.totalFieldOperationBlend++;
                    modifyFieldOperationBlend(version, versionedObject);
                    break;

                case "fieldoperationfertilizer":
                    syncResult.totalFieldOperationFertilizer++;
                    modifyFieldOperationFertilizer(version, versionedObject);
                    break;

                case "fieldoperationfieldwork":
                    syncResult.totalFieldOperationFieldWork++;
                    modifyFieldOperationFieldWork(version, versionedObject);
                    break;

                case "fieldoperationproduct":
                    syncResult.totalFieldOperationProduct++;
                    modifyFieldOperationProduct(version, versionedObject);
                    break;

                case "fieldoperationseedrate":
                    syncResult.totalFieldOperationSeedRate++;
                    modifyFieldOperationSeedRate(version, versionedObject);
                    break;

                case "fieldoperationharvest":
                    syncResult.totalFieldOperationHarvest++;
                    modifyFieldOperationHarvest(version, versionedObject);
                    break;

                case "fieldmap":
                    syncResult.totalFieldMap++;
                    modifyFieldMap(version, versionedObject);
                    break;

                case "fieldregion":
                    syncResult.totalFieldRegion++;
                    FieldRegionDB_Sync.fieldRegionSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "fieldworkorderfarmequipment": syncResult.totalFieldWorkOrderFarmEquipment++; break;

                case "fieldvrdefault":
                    syncResult.totalFieldVRDefaults++;
                    FieldVRDefaultsDB_Sync.FieldVRDefaultsSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "fieldworkorder":
                    syncResult.totalFieldWorkOrder++;
                    modifyFieldWorkOrder(version, versionedObject);
                    break;

                case "fieldworkorderblend":
                    syncResult.totalFieldWorkOrderBlend++;
                    modifyFieldWorkOrderBlend(version, versionedObject);
                    break;

                case "fieldworkorderfertilizer":
                    syncResult.totalFieldWorkOrderFertilizer++;
                    modifyFieldWorkOrderFertilizer(version, versionedObject);
                    break;

                case "fieldworkorderfieldwork":
                    syncResult.totalFieldWorkOrderFieldWork++;
                    modifyFieldWorkOrderFieldWork(version, versionedObject);
                    break;

                case "fieldworkorderharvest":
                    syncResult.totalFieldWorkOrderHarvest++;
                    modifyFieldWorkOrderHarvest(version, versionedObject);
                    break;

                case "fieldworkorderpriority":
                    syncResult.totalFieldWorkOrderPriority++;
                    modifyFieldWorkOrderPriority(version, versionedObject);
                    break;

                case "fieldworkorderproduct":
                    syncResult.totalFieldWorkOrderProduct++;
                    modifyFieldWorkOrderProduct(version, versionedObject);
                    break;

                case "fieldworkorderseedrate":
                    syncResult.totalFieldWorkOrderSeedRate++;
                    modifyFieldWorkOrderSeedRate(version, versionedObject);
                    break;

                case "fieldworkordersoiltest":
                    syncResult.totalFieldWorkOrderSoilTests++;
                    FieldWorkOrderSoilTestDB_Sync.fieldWorkOrderSoilTestSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "fieldworktype":
                    syncResult.totalFieldWorkType++;
                    modifyFieldWorkType(version, versionedObject);
                    break;

                case "filereference":
                    syncResult.totalFileReference++;
                    modifyFileReference(version, versionedObject);
                    break;

                case "generalfarmreport": syncResult.totalGeneralFarmReport++; break;
                case "generalfarmreportfile": syncResult.totalGeneralFarmReportFile++; break;
                case "generalfarmreportpdf": syncResult.totalGeneralFarmReportPDF++; break;

                // Here the sync call comes before the counter, so if it throws, totalGPSLocation
                // is not incremented for that entry.
                case "gpslocation":
                    GPSLocationDB_Sync.gpsLocationSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    syncResult.totalGPSLocation++;
                    break;

                case "harvestoperationtype": syncResult.totalHarvestOperationType++; break;

                case "herbicide":
                    syncResult.totalHerbicide++;
                    modifyHerbicide(version, versionedObject);
                    break;

                case "herbicidegroup": syncResult.totalHerbicideGroup++; break;

                case "herbiciderate":
                    syncResult.totalHerbicideRate++;
                    modifyHerbicideRate(version, versionedObject);
                    break;

                case "herbiciderateunit":
                    syncResult.totalHerbicideRateUnit++;
                    modifyHerbicideRateUnit(version, versionedObject);
                    break;

                case "herbicidezoneconfig":
                    syncResult.totalHerbicideZoneConfig++;
                    HerbicideZoneConfigDB_Sync.herbicideZoneConfigSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "insecticidegroup": syncResult.totalInsecticideGroup++; break;

                case "insectobservationdetail":
                    syncResult.totalInsectObservationDetail++;
                    modifyInsectObservationDetail(version, versionedObject);
                    break;

                case "insectseverity":
                    syncResult.totalInsectSeverities++;
                    InsectSeverityDB_Sync.insectSeveritySyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                // Neither of these two types is counted or applied.
                case "inoculant": break;
                case "landformmod": break;
                case "machinecontrollertype": syncResult.totalMachineControllerType++; break;

                case "map3d":
                    syncResult.totalMap3D++;
                    Map3DDB_Sync.map3DSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "note":
                    syncResult.totalNote++;
                    modifyNote(version, versionedObject);
                    break;

                case "notecategory":
                    syncResult.totalNoteCategory++;
                    modifyNoteCategory(version, versionedObject);
                    break;

                case "notefile":
                    syncResult.totalNoteFile++;
                    modifyNoteFile(version, versionedObject);
                    break;

                case "overallrating":
                    syncResult.totalOverallRating++;
                    modifyOverallRating(version, versionedObject);
                    break;

                case "partcategory":
                    syncResult.totalPartCategories++;
                    PartCategoryDB_Sync.PartCategorySyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "plantgroup": syncResult.totalPlantGroup++; break;
                case "plantstandobservation":
                    syncResult.totalPlantStandObservations++;
                    PlantStandObservationDB_Sync.plantStandSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;
                case "pricelist":
                    syncResult.totalPriceList++;
                    PriceListDB_Sync.priceListSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "pricelistpermission":
                    syncResult.totalPriceListPermission++;
                    PriceListPermissionDB_Sync.priceListPermissionSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "productmix":
                    syncResult.totalProductMixes++;
                    ProductMixDB_Sync.productMixSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "productmixproduct":
                    syncResult.totalProductMixProducts++;
                    ProductMixProductDB_Sync.productMixProductSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;
                case "productprice":
                    syncResult.totalProductPrice++;
                    ProductPriceDB_Sync.productPriceSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "producttype": syncResult.totalProductType++; break;

                case "seedrateunit":
                    syncResult.totalSeedRateUnit++;
                    modifySeedRateUnit(version, versionedObject);
                    break;

                case "soiltest":
                    syncResult.totalSoilTest++;
                    SoilTestDB_Sync.soilTestSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "soiltestfieldarea":
                    syncResult.totalSoilTestFieldArea++;
                    SoilTestFieldAreaDB_Sync.soilTestFieldAreaSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "soiltestreport": syncResult.totalSoilTestReport++; break;
                case "soiltestreportfield": syncResult.totalSoilTestReportField++; break;
                case "soiltestreportpdf": syncResult.totalSoilTestReportPDF++; break;

                case "soiltestsamplename":
                    syncResult.totalSoilTestSampleName++;
                    SoilTestSampleNameDB_Sync.soilTestSampleNameSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "sprayreportpdf": syncResult.totalSprayReportPDF++; break;

                case "surfactant": syncResult.totalSurfactant++; break;
                case "taggedpoint":
                    syncResult.totalTaggedPoints++;
                    TaggedPointDB_Sync.taggedPointSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "tissuetest":
                    syncResult.totalTissueTest++;
                    TissueTestDB_Sync.tissueTestSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "tissuetestreport": syncResult.totalTissueTestReport++; break;
                case "tissuetestreporttissuetest": syncResult.totalTissueTestReportTissueTest++; break;
                case "tissuetestreportpdf": syncResult.totalTissueTestReportPDF++; break;

                case "tissuetestsamplename":
                    syncResult.totalTissueTestSampleName++;
                    TissueTestSampleNameDB_Sync.tissueTestSampleNameSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "tissuetestfieldarea":
                    syncResult.totalTissueTestFieldArea++;
                    TissueTestFieldAreaDB_Sync.tissueTestFieldAreaSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "userdata": syncResult.totalUserData++; break;
                case "usernote":
                    syncResult.totalUserNote++;
                    modifyUserNote(version, versionedObject);
                    break;

                case "variableratelayerdefault": syncResult.totalVariableRateLayerDefault++; break;
                case "variableratemapreport": syncResult.totalVariableRateMapReport++; break;
                case "variableratemapreportfile": syncResult.totalVariableRateMapReportFile++; break;
                case "variableratemapreportpdf": syncResult.totalVariableRateMapReportPDF++; break;
                case "variableratemapreportprescription": syncResult.totalVariableRateMapReportPrescription++; break;

                case "variablerateprescription":
                    syncResult.totalVariableRatePrescription++;
                    VariableRatePrescriptionDB_Sync.variableRatePrescriptionSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "variablerateprescriptionexport": syncResult.totalVariableRatePrescriptionExport++; break;
                case "variablerateyielddefault": syncResult.totalVariableRateYieldDefault++; break;

                case "vrcalc": break;

                case "vrzoneobservation":
                    syncResult.totalVRZoneObservation++;
                    VRZoneObservationDB_Sync.vrZoneSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                case "weed":
                    syncResult.totalWeed++;
                    modifyWeed(version, versionedObject);
                    break;

                case "weeddistribution":
                    syncResult.totalWeedDistribution++;
                    modifyWeedDistribution(version, versionedObject);
                    break;

                case "weedobservation":
                    syncResult.totalWeedObservation++;
                    modifyWeedObservation(version, versionedObject);
                    break;

                case "weedobservationcropstage":
                    syncResult.totalWeedObservationCropStage++;
                    modifyWeedObservationCropStage(version, versionedObject);
                    break;

                case "weedobservationdetail":
                    syncResult.totalWeedObservationDetail++;
                    modifyWeedObservationDetail(version, versionedObject);
                    break;

                case "weedobservationrequest": syncResult.totalWeedObservationRequest++; break;

                case "weedseverity":
                    syncResult.totalWeedSeverity++;
                    modifyWeedSeverity(version, versionedObject);
                    break;

                case "weedstage":
                    syncResult.totalWeedStage++;
                    modifyWeedStage(version, versionedObject);
                    break;

                case "weedtype":
                    syncResult.totalWeedType++;
                    modifyWeedType(version, versionedObject);
                    break;

                case "weedzoneconfig":
                    syncResult.totalWeedZoneConfig++;
                    WeedZoneConfigDB_Sync.weedZoneConfigSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    break;

                // The braces only scope the statements of this case; behaviour matches the
                // unbraced cases.
                case "zoneconfig":
                    {
                        syncResult.totalZoneConfig++;
                        ZoneConfigDB_Sync.zoneConfigSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
                    }
                    break;

                // Acknowledgement entries are counted here but are excluded from
                // syncStatus.recordsProcessed in insertData2, while still adding to
                // totalObjectsDownload.
                case "SyncAck":
                    syncResult.totalSyncAcks++;
                    // Update the lastSyncTime with the QueueSeq from the response with the current
                    // UTC time.
                    string queueSeq = (string)versionedObject["QueueSeq"];
                    // The item's changesType is passed along, so the stored sync position depends
                    // on which kind of batch this acknowledgement closed.
                    ClientDeviceUserDB_Manager.setLastSyncTime(clientDeviceUserDB, globalDatabase, queueSeq, insertionQueueItem.changesType);
                    break;

                // Also counted in totalSyncAcks; for a batch that is not a single-table download
                // nothing else happens.
                case "SyncAck2":
                    {
                        syncResult.totalSyncAcks++;
                        // Only single-table batches record a per-table sequence; the table is
                        // looked up by the item's singleTableName.
                        if (insertionQueueItem.singleTable == true)
                        {
                            TableDataRequestDB ttb = TableDataRequestDB_Manager.GetTableDataRequestDB(insertionQueueItem.singleTableName);
                            // If no request record exists for the table, the acknowledgement is
                            // ignored without logging.
                            if (ttb != null)
                            {
                                // The QueueSeq from the acknowledgement is stored on the request
                                // record and saved, after SetTargetQueueSeq stored the batch's
                                // maximum at the start of the batch.
                                ttb.queueSeq = (string)versionedObject["QueueSeq"];
                                TableDataRequestDB_Manager.Save(ttb);
                            }
                        }
                    }
                    break;

                // An unrecognised type is logged as an error and tallied, but processing carries
                // on with the next change rather than stopping.
                default:
                    Global.Logger?.LogError("Unhandled ObjectType = '" + (string)version["ObjectType"] + "'");
                    syncResult.totalOther++;
                    break;
            }
        }

        //-----------------------------------------------------------------

        public void modifyBlend(JsonValue version, JsonValue versionedObject)
        {
            // Called from the blend case after totalBlend is incremented. Like every modify*
            // method below, it only casts both values to JsonObject and forwards them, so a cast
            // failure propagates to insertData2 and ends the loop.
            BlendDB_Sync.blendSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the contact case after totalContact is incremented.
        /// </summary>
        public void modifyContact(JsonValue version, JsonValue versionedObject)
        {
            ContactDB_Sync.contactSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the crop case after totalCrop is incremented.
        /// </summary>
        public void modifyCrop(JsonValue version, JsonValue versionedObject)
        {
            CropDB_Sync.cropSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the cropplanting case after totalCropPlanting is incremented.
        /// </summary>
        public void modifyCropPlanting(JsonValue version, JsonValue versionedObject)
        {
            CropPlantingDB_Sync.cropPlantingSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the cropplantingvariety case after totalCropPlantingVariety is incremented.
        /// </summary>
        public void modifyCropPlantingVariety(JsonValue version, JsonValue versionedObject)
        {
            CropPlantingVarietyDB_Sync.cropPlantingVarietySyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the cropplantingyield case after totalCropPlantingYield is incremented.
        /// </summary>
        public void modifyCropPlantingYield(JsonValue version, JsonValue versionedObject)
        {
            CropPlantingYieldDB_Sync.cropPlantingYieldSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the cropvariety case; the related cropvarietyzoneconfig type skips the
        /// wrapper and calls its sync routine directly.
        /// </summary>
        public void modifyCropVariety(JsonValue version, JsonValue versionedObject)
        {
            CropVarietyDB_Sync.cropVarietySyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the farm case after totalFarm is incremented.
        /// </summary>
        public void modifyFarm(JsonValue version, JsonValue versionedObject)
        {
            FarmDB_Sync.farmSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the farmcontact case; farmcontactnotification and farmcontactrole never get
        /// here.
        /// </summary>
        public void modifyFarmContact(JsonValue version, JsonValue versionedObject)
        {
            FarmContactDB_Sync.farmContactSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the farmfieldsetting case after totalFarmFieldSetting is incremented.
        /// </summary>
        public void modifyFarmFieldSetting(JsonValue version, JsonValue versionedObject)
        {
            FarmFieldSettingDB_Sync.farmFieldSettingSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the fertilizer case; the fertilizer applicator and meter types are consumed
        /// in the switch without coming here.
        /// </summary>
        public void modifyFertilizer(JsonValue version, JsonValue versionedObject)
        {
            FertilizerDB_Sync.fertilizerSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the fertilizerrateunit case after totalFertilizerRateUnit is incremented.
        /// </summary>
        public void modifyFertilizerRateUnit(JsonValue version, JsonValue versionedObject)
        {
            FertilizerRateUnitDB_Sync.fertilizerRateUnitSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the field case; fieldowner and the field history report types do not come
        /// here.
        /// </summary>
        public void modifyField(JsonValue version, JsonValue versionedObject)
        {
            FieldDB_Sync.fieldSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the fieldmap case after totalFieldMap is incremented.
        /// </summary>
        public void modifyFieldMap(JsonValue version, JsonValue versionedObject)
        {
            FieldMapDB_Sync.fieldMapSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the fieldoperation case, the parent of the six field operation detail types
        /// wrapped below.
        /// </summary>
        public void modifyFieldOperation(JsonValue version, JsonValue versionedObject)
        {
            FieldOperationDB_Sync.fieldOperationSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the fieldoperationblend case after totalFieldOperationBlend is incremented.
        /// </summary>
        public void modifyFieldOperationBlend(JsonValue version, JsonValue versionedObject)
        {
            FieldOperationBlendDB_Sync.fieldOperationBlendSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the fieldoperationfertilizer case after totalFieldOperationFertilizer is
        /// incremented.
        /// </summary>
        public void modifyFieldOperationFertilizer(JsonValue version, JsonValue versionedObject)
        {
            FieldOperationFertilizerDB_Sync.fieldOperationFertilizerSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the fieldoperationfieldwork case after totalFieldOperationFieldWork is
        /// incremented.
        /// </summary>
        public void modifyFieldOperationFieldWork(JsonValue version, JsonValue versionedObject)
        {
            FieldOperationFieldWorkDB_Sync.fieldOperationFieldWorkSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the fieldoperationproduct case after totalFieldOperationProduct is
        /// incremented.
        /// </summary>
        public void modifyFieldOperationProduct(JsonValue version, JsonValue versionedObject)
        {
            FieldOperationProductDB_Sync.fieldOperationProductSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the fieldoperationseedrate case after totalFieldOperationSeedRate is
        /// incremented.
        /// </summary>
        public void modifyFieldOperationSeedRate(JsonValue version, JsonValue versionedObject)
        {
            FieldOperationSeedRateDB_Sync.fieldOperationSeedRateSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the fieldoperationharvest case after totalFieldOperationHarvest is
        /// incremented.
        /// </summary>
        public void modifyFieldOperationHarvest(JsonValue version, JsonValue versionedObject)
        {
            FieldOperationHarvestDB_Sync.fieldOperationHarvestSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the fieldworkorder case; fieldworkordersoiltest and
        /// fieldworkorderfarmequipment do not use a wrapper.
        /// </summary>
        public void modifyFieldWorkOrder(JsonValue version, JsonValue versionedObject)
        {
            FieldWorkOrderDB_Sync.fieldWorkOrderSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the fieldworkorderblend case after totalFieldWorkOrderBlend is incremented.
        /// </summary>
        public void modifyFieldWorkOrderBlend(JsonValue version, JsonValue versionedObject)
        {
            FieldWorkOrderBlendDB_Sync.fieldWorkOrderBlendSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the fieldworkorderfertilizer case after totalFieldWorkOrderFertilizer is
        /// incremented.
        /// </summary>
        public void modifyFieldWorkOrderFertilizer(JsonValue version, JsonValue versionedObject)
        {
            FieldWorkOrderFertilizerDB_Sync.fieldWorkOrderFertilizerSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the fieldworkorderfieldwork case after totalFieldWorkOrderFieldWork is
        /// incremented.
        /// </summary>
        public void modifyFieldWorkOrderFieldWork(JsonValue version, JsonValue versionedObject)
        {
            FieldWorkOrderFieldWorkDB_Sync.fieldWorkOrderFieldWorkSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the fieldworkorderpriority case after totalFieldWorkOrderPriority is
        /// incremented.
        /// </summary>
        public void modifyFieldWorkOrderPriority(JsonValue version, JsonValue versionedObject)
        {
            FieldWorkOrderPriorityDB_Sync.fieldWorkOrderPrioritySyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the fieldworkorderproduct case after totalFieldWorkOrderProduct is
        /// incremented.
        /// </summary>
        public void modifyFieldWorkOrderProduct(JsonValue version, JsonValue versionedObject)
        {
            FieldWorkOrderProductDB_Sync.fieldWorkOrderProductSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the fieldworkorderseedrate case after totalFieldWorkOrderSeedRate is
        /// incremented.
        /// </summary>
        public void modifyFieldWorkOrderSeedRate(JsonValue version, JsonValue versionedObject)
        {
            FieldWorkOrderSeedRateDB_Sync.fieldWorkOrderSeedRateSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the fieldworkorderharvest case after totalFieldWorkOrderHarvest is
        /// incremented.
        /// </summary>
        public void modifyFieldWorkOrderHarvest(JsonValue version, JsonValue versionedObject)
        {
            FieldWorkOrderHarvestDB_Sync.fieldWorkOrderHarvestSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the fieldworktype case after totalFieldWorkType is incremented.
        /// </summary>
        public void modifyFieldWorkType(JsonValue version, JsonValue versionedObject)
        {
            FieldWorkTypeDB_Sync.fieldWorkTypeSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the filereference case after totalFileReference is incremented.
        /// </summary>
        public void modifyFileReference(JsonValue version, JsonValue versionedObject)
        {
            FileReferenceDB_Sync.fileReferenceSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the herbicide case; herbicidegroup is only counted and never comes here.
        /// </summary>
        public void modifyHerbicide(JsonValue version, JsonValue versionedObject)
        {
            HerbicideDB_Sync.herbicideSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the herbiciderate case after totalHerbicideRate is incremented.
        /// </summary>
        public void modifyHerbicideRate(JsonValue version, JsonValue versionedObject)
        {
            HerbicideRateDB_Sync.herbicideRateSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the herbiciderateunit case after totalHerbicideRateUnit is incremented.
        /// </summary>
        public void modifyHerbicideRateUnit(JsonValue version, JsonValue versionedObject)
        {
            HerbicideRateUnitDB_Sync.herbicideRateUnitSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the note case after totalNote is incremented.
        /// </summary>
        public void modifyNote(JsonValue version, JsonValue versionedObject)
        {
            NoteDB_Sync.noteSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the notefile case after totalNoteFile is incremented.
        /// </summary>
        public void modifyNoteFile(JsonValue version, JsonValue versionedObject)
        {
            NoteFileDB_Sync.noteFileSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the notecategory case after totalNoteCategory is incremented.
        /// </summary>
        public void modifyNoteCategory(JsonValue version, JsonValue versionedObject)
        {
            NoteCategoryDB_Sync.noteCategorySyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the seedrateunit case after totalSeedRateUnit is incremented.
        /// </summary>
        public void modifySeedRateUnit(JsonValue version, JsonValue versionedObject)
        {
            SeedRateUnitDB_Sync.seedRateUnitSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the usernote case; userdata is only counted and never comes here.
        /// </summary>
        public void modifyUserNote(JsonValue version, JsonValue versionedObject)
        {
            UserNoteDB_Sync.userNoteSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the weedtype case after totalWeedType is incremented.
        /// </summary>
        public void modifyWeedType(JsonValue version, JsonValue versionedObject)
        {
            WeedTypeDB_Sync.weedTypeSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the weedseverity case after totalWeedSeverity is incremented.
        /// </summary>
        public void modifyWeedSeverity(JsonValue version, JsonValue versionedObject)
        {
            WeedSeverityDB_Sync.weedSeveritySyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the weeddistribution case after totalWeedDistribution is incremented.
        /// </summary>
        public void modifyWeedDistribution(JsonValue version, JsonValue versionedObject)
        {
            WeedDistributionDB_Sync.weedDistributionSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the weed case after totalWeed is incremented.
        /// </summary>
        public void modifyWeed(JsonValue version, JsonValue versionedObject)
        {
            WeedDB_Sync.weedSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the weedstage case after totalWeedStage is incremented.
        /// </summary>
        public void modifyWeedStage(JsonValue version, JsonValue versionedObject)
        {
            WeedStageDB_Sync.weedStageSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the cropstage case; the target routine's name starts with a capital letter,
        /// unlike most of its neighbours.
        /// </summary>
        public void modifyCropStage(JsonValue version, JsonValue versionedObject)
        {
            CropStageDB_Sync.CropStageSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the crophealth case; companycrophealth is consumed in the switch without
        /// coming here.
        /// </summary>
        public void modifyCropHealth(JsonValue version, JsonValue versionedObject)
        {
            CropHealthDB_Sync.cropHealthSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the cropinsect case after totalCropInsect is incremented.
        /// </summary>
        public void modifyCropInsect(JsonValue version, JsonValue versionedObject)
        {
            CropInsectDB_Sync.cropInsectSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the cropinsectseverity case; the separate insectseverity type calls its own
        /// sync routine directly.
        /// </summary>
        public void modifyCropInsectSeverity(JsonValue version, JsonValue versionedObject)
        {
            CropInsectSeverityDB_Sync.cropInsectSeveritySyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the cropdisease case after totalCropDisease is incremented.
        /// </summary>
        public void modifyCropDisease(JsonValue version, JsonValue versionedObject)
        {
            CropDiseaseDB_Sync.cropDiseaseSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the cropdiseaseseverity case; the separate diseaseseverity type calls its
        /// own sync routine directly.
        /// </summary>
        public void modifyCropDiseaseSeverity(JsonValue version, JsonValue versionedObject)
        {
            CropDiseaseSeverityDB_Sync.cropDiseaseSeveritySyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the cropdevelopmentstage case after totalCropDevelopmentStage is
        /// incremented.
        /// </summary>
        public void modifyCropDevelopmentStage(JsonValue version, JsonValue versionedObject)
        {
            CropDevelopmentStageDB_Sync.cropDevelopmentStageSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the overallrating case after totalOverallRating is incremented.
        /// </summary>
        public void modifyOverallRating(JsonValue version, JsonValue versionedObject)
        {
            OverallRatingDB_Sync.overallRatingSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the weedobservation case; weedobservationrequest is only counted and never
        /// comes here.
        /// </summary>
        public void modifyWeedObservation(JsonValue version, JsonValue versionedObject)
        {
            WeedObservationDB_Sync.weedObservationSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the weedobservationdetail case after totalWeedObservationDetail is
        /// incremented.
        /// </summary>
        public void modifyWeedObservationDetail(JsonValue version, JsonValue versionedObject)
        {
            WeedObservationDetailDB_Sync.weedObservationDetailSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the weedobservationcropstage case after totalWeedObservationCropStage is
        /// incremented.
        /// </summary>
        public void modifyWeedObservationCropStage(JsonValue version, JsonValue versionedObject)
        {
            WeedObservationCropStageDB_Sync.weedObservationCropStageSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the crophealthobservationdetail case after totalCropHealthObservationDetail
        /// is incremented.
        /// </summary>
        public void modifyCropHealthObservationDetail(JsonValue version, JsonValue versionedObject)
        {
            CropHealthObservationDetailDB_Sync.cropHealthObservationDetailSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the diseaseobservationdetail case after totalDiseaseObservationDetail is
        /// incremented.
        /// </summary>
        public void modifyDiseaseObservationDetail(JsonValue version, JsonValue versionedObject)
        {
            DiseaseObservationDetailDB_Sync.diseaseObservationDetailSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }

        /// <summary>
        /// Reached from the insectobservationdetail case after totalInsectObservationDetail is
        /// incremented.
        /// </summary>
        public void modifyInsectObservationDetail(JsonValue version, JsonValue versionedObject)
        {
            InsectObservationDetailDB_Sync.insectObservationDetailSyncFromServer((JsonObject)version, (JsonObject)versionedObject);
        }
    }
}
