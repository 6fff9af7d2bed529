/*
 * Extension methods for FieldOperationDB rows in the user database held by
 * Global.navigationState.userDatabase. They cover lookup by ID, a change-aware save, a delete that
 * queues an upload entry for sync, queries for the child rows keyed by fieldOperationID, and a
 * text summary of how an operation departs from its parent work order. Save and Delete stamp
 * dateChanged with UTC ticks before queueing the JSON from
 * FieldOperationFieldOperationDB_Sync.toJsonObject, so the queued payload carries the new stamp.
 * DataIsTheSameAs decides whether Save writes anything. CompletionText loads the parent work order
 * and the child lists, compares them section by section, and joins the differing parts with
 * newlines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelroVan;

namespace BelroVan
{
    /// <summary>
    /// Every method takes its connection from Global.navigationState.userDatabase, so that database
    /// must be assigned before any call.
    /// </summary>
    public static class FieldOperationDB_Manager
    {
        /// <summary>
        /// Returns the row only when exactly one row matches the ID. Zero matches and duplicate
        /// matches both give null, so callers must check for null.
        /// </summary>
        public static FieldOperationDB getFieldOperation(string fieldOperationID)
        {
            List<FieldOperationDB> fieldOperations = Global.navigationState.userDatabase.getCon().Query<FieldOperationDB>("select * from FieldOperationDB where fieldOperationID=?", fieldOperationID);

            if (fieldOperations.Count == 1)
            {
                return fieldOperations[0];
            }

            return null;
        }

        /// <summary>
        /// Inserts a new row or updates an existing one, and returns true only when something was
        /// written. If a stored row compares equal under DataIsTheSameAs, nothing happens: no new
        /// timestamp, no Update, no upload entry, and the result is false.
        /// </summary>
        public static bool Save(this FieldOperationDB fieldOperationDB)
        {
            bool result = false;

            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper databaseWrapper = userDatabase.getCon();

            FieldOperationDB currentFieldOperationDB = null;

            // Only the first row with this ID is used for the comparison. The result is checked
            // for null as well as for emptiness before it is indexed.
            List<FieldOperationDB> currentFieldOperations = databaseWrapper.Query<FieldOperationDB>("select * from FieldOperationDB where fieldOperationID=?", fieldOperationDB.fieldOperationID);
            if (currentFieldOperations != null && currentFieldOperations.Count > 0)
            {
                currentFieldOperationDB = currentFieldOperations[0];
            }

            if (currentFieldOperationDB != null)    //previous record exists
            {
                // dateChanged is not among the compared fields, so an object that differs from the
                // stored row only in its timestamp counts as unchanged.
                if (!fieldOperationDB.DataIsTheSameAs(currentFieldOperationDB))     //data has changed
                {
                    // The stamp is UtcNow.Ticks written as an invariant-culture decimal string, so
                    // device locale cannot add separators. It is set on the caller's object before
                    // Update, so the stored row and the queued JSON carry the same value.
                    fieldOperationDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    databaseWrapper.Update(fieldOperationDB);
                    // The upload entry is keyed by the operation ID and the full type name string.
                    // Save passes false to toJsonObject, while Delete passes true.
                    userDatabase.addUploadString(FieldOperationDB_Sync.toJsonObject(fieldOperationDB, false), fieldOperationDB.fieldOperationID, typeof(FieldOperationDB).ToString());
                    result = true;
                }
            }
            else
            {
                fieldOperationDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                // A missing row is inserted with the same stamping and queueing as an update, so
                // the first save of a new operation always returns true.
                databaseWrapper.Insert(fieldOperationDB);
                userDatabase.addUploadString(FieldOperationDB_Sync.toJsonObject(fieldOperationDB, false), fieldOperationDB.fieldOperationID, typeof(FieldOperationDB).ToString());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Compares the ten data fields in turn and returns false at the first difference.
        /// dateChanged is left out, which lets Save skip the write when only the timestamp differs.
        /// </summary>
        public static bool DataIsTheSameAs(this FieldOperationDB workorder1, FieldOperationDB workorder2)
        {
            if (workorder1.fieldOperationID != workorder2.fieldOperationID)
            {
                return false;
            }
            if (workorder1.fieldWorkOrderID != workorder2.fieldWorkOrderID)
            {
                return false;
            }
            if (workorder1.farmContactID != workorder2.farmContactID)
            {
                return false;
            }
            if (workorder1.acres != workorder2.acres)
            {
                return false;
            }
            if (workorder1.cropPlantingID != workorder2.cropPlantingID)
            {
                return false;
            }
            if (workorder1.startTimeStamp != workorder2.startTimeStamp)
            {
                return false;
            }
            if (workorder1.endTimeStamp != workorder2.endTimeStamp)
            {
                return false;
            }
            if (workorder1.notes != workorder2.notes)
            {
                return false;
            }
            if (workorder1.fieldID != workorder2.fieldID)
            {
                return false;
            }
            if (workorder1.fieldRegionID != workorder2.fieldRegionID)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each child accessor runs a new query on every call and returns the rows whose
        /// fieldOperationID matches this operation. No ORDER BY is given, and nothing is cached, so
        /// keep the list if it is needed more than once.
        /// </summary>
        public static List<FieldOperationSeedRateDB> SeedRates(this FieldOperationDB fieldOperationDB)
        {
            return Global.navigationState.userDatabase.getCon().Query<FieldOperationSeedRateDB>("select * from FieldOperationSeedRateDB where fieldOperationID=?", fieldOperationDB.fieldOperationID);
        }

        public static List<FieldOperationFertilizerDB> Fertilizers(this FieldOperationDB fieldOperationDB)
        {
            return Global.navigationState.userDatabase.getCon().Query<FieldOperationFertilizerDB>("select * from FieldOperationFertilizerDB where fieldOperationID=?", fieldOperationDB.fieldOperationID);
        }

        public static List<FieldOperationBlendDB> Blends(this FieldOperationDB fieldOperationDB)
        {
            return Global.navigationState.userDatabase.getCon().Query<FieldOperationBlendDB>("select * from FieldOperationBlendDB where fieldOperationID=?", fieldOperationDB.fieldOperationID);
        }

        public static List<FieldOperationFieldWorkDB> FieldWork(this FieldOperationDB fieldOperationDB)
        {
            return Global.navigationState.userDatabase.getCon().Query<FieldOperationFieldWorkDB>("select * from FieldOperationFieldWorkDB where fieldOperationID=?", fieldOperationDB.fieldOperationID);
        }

        public static List<FieldOperationHarvestDB> Harvests(this FieldOperationDB fieldOperationDB)
        {
            return Global.navigationState.userDatabase.getCon().Query<FieldOperationHarvestDB>("select * from FieldOperationHarvestDB where fieldOperationID=?", fieldOperationDB.fieldOperationID);
        }

        public static List<FieldOperationProductDB> Products(this FieldOperationDB fieldOperationDB)
        {
            return Global.navigationState.userDatabase.getCon().Query<FieldOperationProductDB>("select * from FieldOperationProductDB where fieldOperationID=?", fieldOperationDB.fieldOperationID);
        }

        /// <summary>
        /// Delegates to FieldWorkOrderDB_Manager with the shared user database to fetch the work
        /// order named by fieldWorkOrderID.
        /// </summary>
        public static FieldWorkOrderDB FieldWorkOrder(this FieldOperationDB fieldOperationDB)
        {
            return FieldWorkOrderDB_Manager.getFieldWorkOrder(fieldOperationDB.fieldWorkOrderID, Global.navigationState.userDatabase);
        }

        /// <summary>
        /// Resolves farmContactID to a farm contact, then to its contact, and returns that
        /// contact's full name. It returns an empty string when either lookup yields null.
        /// </summary>
        public static string CreatedBy(this FieldOperationDB fieldOperationDB)
        {
            string result = "";
            FarmContactDB farmContactDB = FarmContactDB_Manager.getFarmContact(fieldOperationDB.farmContactID);
            if (farmContactDB != null)
            {
                ContactDB contactDB = FarmContactDB_Manager.ContactDB(farmContactDB);
                if (contactDB != null)
                {
                    result = ContactDB_Manager.FullName(contactDB);
                }
            }
            return result;
        }

        /// <summary>
        /// Acts only when a row with this ID exists. For an unknown ID nothing is queued and
        /// nothing is deleted.
        /// </summary>
        public static void Delete(this FieldOperationDB fieldOperationDB)
        {
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper databaseWrapper = userDatabase.getCon();

            List<FieldOperationDB> result = databaseWrapper.Query<FieldOperationDB>("SELECT * from FieldOperationDB where fieldOperationID=?",fieldOperationDB.fieldOperationID);
            if (result != null && result.Count > 0)
            {
                // The stamp goes onto the caller's object, not the stored row. The upload entry
                // (flag true) is queued from that object before the row is removed, so the JSON
                // reflects the caller's field values.
                fieldOperationDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                userDatabase.addUploadString(FieldOperationDB_Sync.toJsonObject(fieldOperationDB, true), fieldOperationDB.fieldOperationID, typeof(FieldOperationDB).ToString());
                // The delete statement runs through Query. Only the FieldOperationDB row is
                // removed here; rows in the child tables that share this fieldOperationID are not
                // touched.
                databaseWrapper.Query<FieldOperationDB>("delete from FieldOperationDB where fieldOperationID=?", fieldOperationDB.fieldOperationID);
            }
        }

        /// <summary>
        /// Returns newline-separated text describing where this operation departs from its work
        /// order. An empty string means nothing differs and there are no notes. Sections are added
        /// in a fixed order: acres, seed rates, fertilizers and blends, spray products, field work,
        /// then notes. Each middle section runs only when the work order's matching flag is set, so
        /// several can appear together.
        /// </summary>
        public static string CompletionText(this FieldOperationDB fieldOperationDB)
        {
            string result = "";

            FieldWorkOrderDB fieldWorkOrderDB = fieldOperationDB.FieldWorkOrder();
            // The sibling count matters because "Completed" alone is shown only when the whole
            // order was done in a single operation.
            List<FieldOperationDB> fieldOperationDBs = FieldWorkOrderDB_Manager.FieldOperations(fieldWorkOrderDB);

            //if single operation equals entire field work order
            if (fieldWorkOrderDB.completed && fieldOperationDBs.Count == 1)
            {
                // A completed order split across two or more operations skips this branch and gets
                // the detailed comparison below.
                result = "Completed";
            }
            else
            {
                // Acres use the format "0.#", which allows at most one decimal place. For example,
                // 12.5 against 80 gives "12.5 of 80 acres". Equal acres add no line.
                if (fieldWorkOrderDB.acres != fieldOperationDB.acres)
                {
                    // This guard is repeated before every append. It adds a newline only when text
                    // already exists, so the result never starts with a newline.
                    if (result != "")
                    {
                        result += System.Environment.NewLine;
                    }
                    result += (fieldOperationDB.acres).ToString("0.#", CultureInfo.InvariantCulture) + " of " + (fieldWorkOrderDB.acres).ToString("0.#", CultureInfo.InvariantCulture) + " acres";
                }
                if (fieldWorkOrderDB.isSeedWorkOrder)
                {
                    List<FieldWorkOrderSeedRateDB> workOrderSeedRates = FieldWorkOrderDB_Manager.SeedRates(fieldWorkOrderDB);
                    List<FieldOperationSeedRateDB> operationSeedRates = fieldOperationDB.SeedRates();
                    // Seed rates are matched by cropPlantingVarietyID, and only varieties present
                    // on both sides are compared. A variety on just one side adds no line. A
                    // differing rate or unit adds a line with the operation's own rate and unit.
                    foreach (FieldWorkOrderSeedRateDB workorderseedrate in workOrderSeedRates)
                    {
                        if (operationSeedRates.Any(t => t.cropPlantingVarietyID == workorderseedrate.cropPlantingVarietyID))
                        {
                            // First returns the earliest matching row, so when a variety appears
                            // more than once only that row is compared.
                            FieldOperationSeedRateDB operationSeedRate = operationSeedRates.First(t => t.cropPlantingVarietyID == workorderseedrate.cropPlantingVarietyID);
                            if (operationSeedRate.rate != workorderseedrate.rate || operationSeedRate.rateUnit != workorderseedrate.rateUnit)
                            {
                                string cropAndVariety = FieldOperationSeedRateDB_Manager.CropAndVarietyString(operationSeedRate);
                                if (result != "")
                                {
                                    result += System.Environment.NewLine;
                                }
                                result += cropAndVariety + ": " + operationSeedRate.rate.ToString() + " " + operationSeedRate.rateUnit;
                            }
                        }
                    }
                }
                if (fieldWorkOrderDB.isFertilizerWorkOrder)
                {
                    List<FieldWorkOrderFertilizerDB> workOrderFertilizers = FieldWorkOrderDB_Manager.Fertilizers(fieldWorkOrderDB);
                    List<FieldOperationFertilizerDB> operationFertilizers = fieldOperationDB.Fertilizers();

                    // Fertilizers are judged as a whole set. Different counts, a work-order
                    // fertilizer with no operation row sharing its fieldWorkOrderFertilizerID, or
                    // a differing fertilizerID, rate or rateUnit marks the set changed. For
                    // example, 2 on the order and 3 on the operation is a change with no further
                    // checks.
                    bool fertilizersChanged = false;
                    if (workOrderFertilizers.Count != operationFertilizers.Count)
                    {
                        fertilizersChanged = true;
                    }
                    else
                    {
                        foreach (FieldWorkOrderFertilizerDB workorderfertilizer in workOrderFertilizers)
                        {
                            if (operationFertilizers.Any(t => t.fieldWorkOrderFertilizerID == workorderfertilizer.fieldWorkOrderFertilizerID))
                            {
                                FieldOperationFertilizerDB operationFertilizer = operationFertilizers.First(t => t.fieldWorkOrderFertilizerID == workorderfertilizer.fieldWorkOrderFertilizerID);
                                if (operationFertilizer.fertilizerID != workorderfertilizer.fertilizerID || operationFertilizer.rate != workorderfertilizer.rate || operationFertilizer.rateUnit != workorderfertilizer.rateUnit)
                                {
                                    fertilizersChanged = true;
                                }
                            }
                            else
                            {
                                fertilizersChanged = true;
                            }
                        }
                    }

                    if (fertilizersChanged)
                    {
                        // When the set has changed, every operation fertilizer is listed,
                        // including those that match the order, so the text shows the full applied
                        // set.
                        foreach (FieldOperationFertilizerDB operationFertilizer in operationFertilizers)
                        {
                            if (result != "")
                            {
                                result += System.Environment.NewLine;
                            }
                            FertilizerDB fertilizerDB = operationFertilizer.Fertilizer();
                            // If the fertilizer ID resolves to no FertilizerDB, the name stays
                            // empty and the line begins with ": ".
                            string fertilizerName = "";
                            if (fertilizerDB != null)
                            {
                                fertilizerName = fertilizerDB.fertilizerName;
                            }
                            result += fertilizerName + ": " + operationFertilizer.rate.ToString() + " " + operationFertilizer.rateUnit;
                        }
                    }

                    // Blends are checked inside the fertilizer branch with the same whole-set
                    // rule. They are keyed by fieldWorkOrderBlendID and compared on blendID, rate
                    // and rateUnit, and each listed line uses the blend's description.
                    List<FieldWorkOrderBlendDB> workOrderBlends = FieldWorkOrderDB_Manager.Blends(fieldWorkOrderDB);
                    List<FieldOperationBlendDB> operationBlends = fieldOperationDB.Blends();

                    bool blendsChanged = false;
                    if (workOrderBlends.Count != operationBlends.Count)
                    {
                        blendsChanged = true;
                    }
                    else
                    {
                        foreach (FieldWorkOrderBlendDB workorderblend in workOrderBlends)
                        {
                            if (operationBlends.Any(t => t.fieldWorkOrderBlendID == workorderblend.fieldWorkOrderBlendID))
                            {
                                FieldOperationBlendDB operationBlend = operationBlends.First(t => t.fieldWorkOrderBlendID == workorderblend.fieldWorkOrderBlendID);
                                if (operationBlend.blendID != workorderblend.blendID || operationBlend.rate != workorderblend.rate || operationBlend.rateUnit != workorderblend.rateUnit)
                                {
                                    blendsChanged = true;
                                }
                            }
                            else
                            {
                                blendsChanged = true;
                            }
                        }
                    }

                    if (blendsChanged)
                    {
                        foreach (FieldOperationBlendDB operationBlend in operationBlends)
                        {
                            if (result != "")
                            {
                                result += System.Environment.NewLine;
                            }
                            result += operationBlend.Blend().description + ": " + operationBlend.rate.ToString() + " " + operationBlend.rateUnit;
                        }
                    }
                }
                if (fieldWorkOrderDB.isSprayWorkOrder)
                {
                    List<FieldWorkOrderProductDB> workOrderProducts = FieldWorkOrderDB_Manager.Products(fieldWorkOrderDB);
                    List<FieldOperationProductDB> operationProducts = fieldOperationDB.Products();

                    // Spray products use the same whole-set rule, keyed by fieldWorkOrderProductID
                    // and compared on herbicide, herbicideID, rate and rateType. Each line shows
                    // the herbicide text, the rate and the rateType.
                    bool productsChanged = false;
                    if (workOrderProducts.Count != operationProducts.Count)
                    {
                        productsChanged = true;
                    }
                    else
                    {
                        foreach (FieldWorkOrderProductDB workorderproduct in workOrderProducts)
                        {
                            if (operationProducts.Any(t => t.fieldWorkOrderProductID == workorderproduct.fieldWorkOrderProductID))
                            {
                                FieldOperationProductDB operationProduct = operationProducts.First(t => t.fieldWorkOrderProductID == workorderproduct.fieldWorkOrderProductID);
                                if (operationProduct.herbicide != workorderproduct.herbicide || operationProduct.herbicideID != workorderproduct.herbicideID || operationProduct.rate != workorderproduct.rate || operationProduct.rateType != workorderproduct.rateType)
                                {
                                    productsChanged = true;
                                }
                            }
                            else
                            {
                                productsChanged = true;
                            }
                        }
                    }

                    if (productsChanged)
                    {
                        foreach (FieldOperationProductDB operationProduct in operationProducts)
                        {
                            if (result != "")
                            {
                                result += System.Environment.NewLine;
                            }
                            result += operationProduct.herbicide + ": " + operationProduct.rate.ToString() + " " + operationProduct.rateType;
                        }
                    }
                }
                if (fieldWorkOrderDB.isFieldWorkWorkOrder)
                {
                    List<FieldWorkOrderFieldWorkDB> workOrderFieldWorks = FieldWorkOrderDB_Manager.FieldWork(fieldWorkOrderDB);
                    List<FieldOperationFieldWorkDB> operationFieldWorks = fieldOperationDB.FieldWork();

                    // Field work is keyed by fieldWorkOrderFieldWorkID and compared only on
                    // fieldWorkType, and each listed line is just the type.
                    bool fieldWorksChanged = false;
                    if (workOrderFieldWorks.Count != operationFieldWorks.Count)
                    {
                        fieldWorksChanged = true;
                    }
                    else
                    {
                        foreach (FieldWorkOrderFieldWorkDB workorderfieldwork in workOrderFieldWorks)
                        {
                            if (operationFieldWorks.Any(t => t.fieldWorkOrderFieldWorkID == workorderfieldwork.fieldWorkOrderFieldWorkID))
                            {
                                FieldOperationFieldWorkDB operationFieldWork = operationFieldWorks.First(t => t.fieldWorkOrderFieldWorkID == workorderfieldwork.fieldWorkOrderFieldWorkID);
                                if (operationFieldWork.fieldWorkType != workorderfieldwork.fieldWorkType)
                                {
                                    fieldWorksChanged = true;
                                }
                            }
                            else
                            {
                                fieldWorksChanged = true;
                            }
                        }
                    }

                    if (fieldWorksChanged)
                    {
                        foreach (FieldOperationFieldWorkDB operationFieldWork in operationFieldWorks)
                        {
                            if (result != "")
                            {
                                result += System.Environment.NewLine;
                            }
                            result += operationFieldWork.fieldWorkType;
                        }
                    }
                }

                // Non-empty notes are always appended, even when nothing else differs, and no
                // space follows the colon. For example, notes "wet corner" become "Notes:wet
                // corner".
                if (fieldOperationDB.notes != "")
                {
                    if (result != "")
                    {
                        result += System.Environment.NewLine;
                    }
                    result += "Notes:" + fieldOperationDB.notes;
                }
            }

            return result;
        }
    }
}
