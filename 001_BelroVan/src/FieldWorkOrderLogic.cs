/*
 * Loads a farm's field work orders from the user database and turns each one into a
 * FieldWorkOrderObject. Each object carries the order's crop planting, field, varieties, line
 * items, and the fertilizer and blend records those line items point to. Three loaders share this
 * assembly step and differ only in which orders they select; each can then sort its result by
 * field name or by window. Static helpers act on one assembled object: they save it after setting
 * its type flag, cancel it, complete it by writing a field operation with copies of its line
 * items, build yield records, and compare two objects. The loaders and completion read shared
 * state from Global.navigationState (userDatabase, theFarm, theFarmContact).
 */
using BelroVan;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace BelroVan
{
	/// <summary>
	/// Holds no state of its own; every method works from its arguments and the
	/// Global.navigationState values, so one instance can serve any number of calls.
	/// </summary>
	public class FieldWorkOrderLogic
	{
		public FieldWorkOrderLogic()
		{
		}

		/// <summary>
		/// Starts from all orders of the given type for the current farm, keeps those for which
		/// linqWhere returns true, assembles each kept order and stamps displayHeaderText on it.
		/// The predicate runs lazily as the foreach enumerates, so an exception thrown inside it
		/// surfaces from the loop. A null sortBy throws before any result is returned.
		/// </summary>
		public List<FieldWorkOrderObject> fetchData(WorkOrderTypes type, string sortBy, Func<FieldWorkOrderDB, bool> linqWhere, string displayHeaderText, bool findCompleteOrders)
		{
			var userDatabase = Global.navigationState.userDatabase;

			List<FieldWorkOrderObject> objects = new List<FieldWorkOrderObject>();
			var WorkOrders = FarmDB_Manager.selectAllWorkOrdersByType(Global.navigationState.userDatabase, type, Global.navigationState.theFarm).Select(workOrder => workOrder).Where(linqWhere);

			foreach (FieldWorkOrderDB columns in WorkOrders)
			{
				var fieldWorkOrderObject = new FieldWorkOrderObject();
				fieldWorkOrderObject.fieldWorkOrder = columns;

				var cropPlanting = CropPlantingDB_Manager.getCropPlanting(columns.cropPlantingID);

				fieldWorkOrderObject.cropPlanting = cropPlanting;

				FieldDB field = null;
				// Without a planting the field stays null. The assignment below then replaces the
				// FieldDB that the FieldWorkOrderObject constructor created, so consumers of these
				// objects must handle a null field.
				if (cropPlanting != null)
				{
					field = userDatabase.getField(cropPlanting.fieldID);
				}
				// An order is dropped only when a field is found and its active flag is false.
				// Orders with no planting, or whose field lookup returns null, are kept.
				if (field != null && field.active == false)
					continue; //ignore/throw away field work orders on fields farmer soft-deleted at any point
				fieldWorkOrderObject.field = field;

				// The empty default keeps the variety list non-null when there is no planting;
				// otherwise it is replaced by whatever the manager returns.
				fieldWorkOrderObject.cropPlantingVarietyList = new List<CropPlantingVarietyDB>();
				if (cropPlanting != null)
				{
					fieldWorkOrderObject.cropPlantingVarietyList = CropPlantingDB_Manager.CropPlantingVarieties(cropPlanting);
				}
				// These six lists are stored exactly as the managers return them. Only the
				// fertilizer and blend lists are null-checked below before they are iterated.
				fieldWorkOrderObject.fieldWorkOrderSeedRateList = FieldWorkOrderDB_Manager.SeedRates(columns);
				fieldWorkOrderObject.fieldWorkOrderFertilizerList = FieldWorkOrderDB_Manager.Fertilizers(columns);
				fieldWorkOrderObject.fieldWorkOrderBlendList = FieldWorkOrderDB_Manager.Blends(columns);
				fieldWorkOrderObject.fieldWorkOrderProductList = FieldWorkOrderDB_Manager.Products(columns);
				fieldWorkOrderObject.fieldWorkOrderFieldWorkList = FieldWorkOrderDB_Manager.FieldWork(columns);
				fieldWorkOrderObject.fieldWorkOrderHarvestList = FieldWorkOrderDB_Manager.Harvests(columns);

				// fertilizerList runs parallel to fieldWorkOrderFertilizerList: one entry per line
				// item, in the same order, added even if the lookup returns null. Two line items
				// for the same fertilizer give two entries.
				fieldWorkOrderObject.fertilizerList = new List<FertilizerDB>();
				if (fieldWorkOrderObject.fieldWorkOrderFertilizerList != null)
				{
					foreach (var fertilizer in fieldWorkOrderObject.fieldWorkOrderFertilizerList)
					{
						fieldWorkOrderObject.fertilizerList.Add(FieldWorkOrderFertilizerDB_Manager.Fertilizer(fertilizer));
					}
				}


				// blendList runs parallel to fieldWorkOrderBlendList and is looked up by each line
				// item's blendID, with the same one-entry-per-item rule as fertilizerList.
				fieldWorkOrderObject.blendList = new List<BlendDB>();
				if (fieldWorkOrderObject.fieldWorkOrderBlendList != null)
				{
					foreach (var blend in fieldWorkOrderObject.fieldWorkOrderBlendList)
					{
						fieldWorkOrderObject.blendList.Add(BlendDB_Manager.getBlend(blend.blendID));
					}

				}

				fieldWorkOrderObject.cellDisplayHeader = displayHeaderText;

				objects.Add(fieldWorkOrderObject);
			}
			// String.Contains is ordinal and case-sensitive, so "Field" matches "FieldName" but
			// not "field". If sortBy contains both words, sortByWindow runs after sortByFieldName
			// on the same list, and that list is what is returned.
			if (sortBy.Contains("Field"))
			{
				FieldWorkOrderObject_Manager.sortByFieldName(objects);
			}
			if (sortBy.Contains("Windows"))
			{
                FieldWorkOrderObject_Manager.sortByWindow(objects);
			}

			return objects;
		}

		/// <summary>
		/// Same assembly with a fixed filter: the order must not be completed, completed with
		/// changes, or cancelled by either party, and it must be approved by the consultant or the
		/// farmer. An order with only approvedByFarmer true is kept; the same order with
		/// cancelledByConsultant also true is dropped. No header text is set, so cellDisplayHeader
		/// stays null.
		/// </summary>
		public List<FieldWorkOrderObject> fetchData(WorkOrderTypes type, string sortBy)
		{
			var userDatabase = Global.navigationState.userDatabase;

			List<FieldWorkOrderObject> objects = new List<FieldWorkOrderObject>();
			// Every condition is an equality test on a stored flag, so an unapproved draft and a
			// cancelled order are excluded in the same way.
			var WorkOrders = FarmDB_Manager.selectAllWorkOrdersByType(Global.navigationState.userDatabase, type, Global.navigationState.theFarm).Where(workOrder => workOrder.completed == false && workOrder.completedWithChanges == false && workOrder.cancelledByConsultant == false && workOrder.cancelledByFarmer == false && (workOrder.approvedByConsultant == true || workOrder.approvedByFarmer == true));

			foreach (FieldWorkOrderDB columns in WorkOrders)
			{
				var fieldWorkOrderObject = new FieldWorkOrderObject();
				fieldWorkOrderObject.fieldWorkOrder = columns;

				var cropPlanting = CropPlantingDB_Manager.getCropPlanting(columns.cropPlantingID);
				fieldWorkOrderObject.cropPlanting = cropPlanting;

				FieldDB field = null;
				if (cropPlanting != null)
				{
					field = userDatabase.getField(cropPlanting.fieldID);
				}
				if (field != null && field.active == false)
					continue; //ignore/throw away field work orders on fields farmer soft-deleted at any point
				fieldWorkOrderObject.field = field;

				fieldWorkOrderObject.cropPlantingVarietyList = new List<CropPlantingVarietyDB>();
				if (cropPlanting != null)
				{
					fieldWorkOrderObject.cropPlantingVarietyList = CropPlantingDB_Manager.CropPlantingVarieties(cropPlanting);
				}
				fieldWorkOrderObject.fieldWorkOrderSeedRateList = FieldWorkOrderDB_Manager.SeedRates(columns);
				fieldWorkOrderObject.fieldWorkOrderFertilizerList = FieldWorkOrderDB_Manager.Fertilizers(columns);
				fieldWorkOrderObject.fieldWorkOrderBlendList = FieldWorkOrderDB_Manager.Blends(columns);
				fieldWorkOrderObject.fieldWorkOrderProductList = FieldWorkOrderDB_Manager.Products(columns);
				fieldWorkOrderObject.fieldWorkOrderFieldWorkList = FieldWorkOrderDB_Manager.FieldWork(columns);
				fieldWorkOrderObject.fieldWorkOrderHarvestList = FieldWorkOrderDB_Manager.Harvests(columns);

				fieldWorkOrderObject.fertilizerList = new List<FertilizerDB>();
				if (fieldWorkOrderObject.fieldWorkOrderFertilizerList != null)
				{
					foreach (var fertilizer in fieldWorkOrderObject.fieldWorkOrderFertilizerList)
					{
						fieldWorkOrderObject.fertilizerList.Add(FieldWorkOrderFertilizerDB_Manager.Fertilizer(fertilizer));
					}
				}

				fieldWorkOrderObject.blendList = new List<BlendDB>();
				if (fieldWorkOrderObject.fieldWorkOrderBlendList != null)
				{
					foreach (var blend in fieldWorkOrderObject.fieldWorkOrderBlendList)
					{
						fieldWorkOrderObject.blendList.Add(BlendDB_Manager.getBlend(blend.blendID));
					}

				}

				// Unlike the other two loaders, this one adds the object without a
				// cellDisplayHeader.
				objects.Add(fieldWorkOrderObject);
			}
			if (sortBy.Contains("Field"))
			{
				FieldWorkOrderObject_Manager.sortByFieldName(objects);
			}
			if (sortBy.Contains("Windows"))
			{
				FieldWorkOrderObject_Manager.sortByWindow(objects);
			}

			return objects;
		}

		/// <summary>
		/// The type, farm and date-range selection is done entirely by
		/// selectAllCompletedWorkOrdersByTypeAndDate. Apart from that, the only filter applied here
		/// is the inactive-field skip. The header text and sortBy are handled as in the predicate
		/// overload.
		/// </summary>
		public List<FieldWorkOrderObject> fetchCompleteOrders(WorkOrderTypes type, string sortBy, string displayHeaderText, DateTime startOfRange, DateTime endOfRange)
		{
			var userDatabase = Global.navigationState.userDatabase;

			List<FieldWorkOrderObject> objects = new List<FieldWorkOrderObject>();
			IEnumerable<FieldWorkOrderDB> WorkOrders = FarmDB_Manager.selectAllCompletedWorkOrdersByTypeAndDate(Global.navigationState.userDatabase, type, Global.navigationState.theFarm, startOfRange, endOfRange);


			foreach (FieldWorkOrderDB columns in WorkOrders)
			{
				var fieldWorkOrderObject = new FieldWorkOrderObject();
				fieldWorkOrderObject.fieldWorkOrder = columns;

				var cropPlanting = CropPlantingDB_Manager.getCropPlanting(columns.cropPlantingID);
				fieldWorkOrderObject.cropPlanting = cropPlanting;

				FieldDB field = null;
				if (cropPlanting != null)
				{
					field = userDatabase.getField(cropPlanting.fieldID);
				}
				if (field != null && field.active == false)
					continue; //ignore/throw away field work orders on fields farmer soft-deleted at any point
				fieldWorkOrderObject.field = field;

				fieldWorkOrderObject.cropPlantingVarietyList = new List<CropPlantingVarietyDB>();
				if (cropPlanting != null)
				{
					fieldWorkOrderObject.cropPlantingVarietyList = CropPlantingDB_Manager.CropPlantingVarieties(cropPlanting);
				}
				fieldWorkOrderObject.fieldWorkOrderSeedRateList = FieldWorkOrderDB_Manager.SeedRates(columns);
				fieldWorkOrderObject.fieldWorkOrderFertilizerList = FieldWorkOrderDB_Manager.Fertilizers(columns);
				fieldWorkOrderObject.fieldWorkOrderBlendList = FieldWorkOrderDB_Manager.Blends(columns);
				fieldWorkOrderObject.fieldWorkOrderProductList = FieldWorkOrderDB_Manager.Products(columns);
				fieldWorkOrderObject.fieldWorkOrderFieldWorkList = FieldWorkOrderDB_Manager.FieldWork(columns);
				fieldWorkOrderObject.fieldWorkOrderHarvestList = FieldWorkOrderDB_Manager.Harvests(columns);

				fieldWorkOrderObject.fertilizerList = new List<FertilizerDB>();
				if (fieldWorkOrderObject.fieldWorkOrderFertilizerList != null)
				{
					foreach (var fertilizer in fieldWorkOrderObject.fieldWorkOrderFertilizerList)
					{
						fieldWorkOrderObject.fertilizerList.Add(FieldWorkOrderFertilizerDB_Manager.Fertilizer(fertilizer));
					}
				}

				fieldWorkOrderObject.blendList = new List<BlendDB>();
				if (fieldWorkOrderObject.fieldWorkOrderBlendList != null)
				{
					foreach (var blend in fieldWorkOrderObject.fieldWorkOrderBlendList)
					{
						fieldWorkOrderObject.blendList.Add(BlendDB_Manager.getBlend(blend.blendID));
					}

				}

				fieldWorkOrderObject.cellDisplayHeader = displayHeaderText;


				objects.Add(fieldWorkOrderObject);
			}
			if (sortBy.Contains("Field"))
			{
				FieldWorkOrderObject_Manager.sortByFieldName(objects);
			}
			if (sortBy.Contains("Windows"))
			{
				FieldWorkOrderObject_Manager.sortByWindow(objects);
			}

			return objects;
		}

		/// <summary>
		/// When isAdd is true, sets the type flag that matches workType on the object's own work
		/// order record, then saves. Flags are only ever set to true here, never cleared, so an
		/// existing flag for another type survives. When isAdd is false the object is saved
		/// unchanged. An unmatched type is logged and the object is still saved. The method returns
		/// true whenever Save does not throw, since there is no catch.
		/// </summary>
		public static bool accept(bool isAdd, FieldWorkOrderObject data, WorkOrderTypes workType)
		{
			FieldWorkOrderDB fieldWorkOrder = data.fieldWorkOrder;

			if (isAdd)
			{
				switch (workType)
				{
				case WorkOrderTypes.spray:
					fieldWorkOrder.isSprayWorkOrder = true;
					break;
				case WorkOrderTypes.fertilizer:
					fieldWorkOrder.isFertilizerWorkOrder = true;
					break;
				case WorkOrderTypes.seed:
					fieldWorkOrder.isSeedWorkOrder = true;
					break;
				case WorkOrderTypes.fieldWork:
					fieldWorkOrder.isFieldWorkWorkOrder = true;
					fieldWorkOrder.description = data.fieldWorkOrder.description;
					break;
				case WorkOrderTypes.variableRate:
					fieldWorkOrder.isVariableRateWorkOrder = true;
					break;
				case WorkOrderTypes.harvest:
					fieldWorkOrder.isHarvestWorkOrder = true;
					break;
				case WorkOrderTypes.soilTest:
					fieldWorkOrder.isSoilTestWorkOrder = true;
					break;
				case WorkOrderTypes.weedObservation:
					fieldWorkOrder.isWeedObservationWorkOrder = true;
					break;
				default:
					Console.WriteLine("FieldWorkOrderLogic.accept: Unknown type = " + workType.ToString());
					break;
				}
			}

			// Save runs on both the add and the non-add path, after the flag is set, so the saved
			// record already carries its type.
			FieldWorkOrderObject_Manager.Save(data);

			return true;
		}

		/// <summary>
		/// Swaps the object's work order for the record CancelByFarmer returns, so later code sees
		/// the cancelled state; returns true whenever that call does not throw.
		/// </summary>
		public static bool CancelByFarmer(FieldWorkOrderObject fieldWorkOrderObject)
		{
			fieldWorkOrderObject.fieldWorkOrder = FieldWorkOrderDB_Manager.CancelByFarmer(fieldWorkOrderObject.fieldWorkOrder);
			return true;
		}

		/// <summary>
		/// Completes a work order in a fixed order. It first stores the completion status, then,
		/// for seed orders, reconciles the planting's varieties with the seed rates. It saves every
		/// variety and sets the planting's seeding or harvest progress to 100. Finally it writes
		/// one FieldOperation with a copy of each line item, and saves the yields. Any exception is
		/// logged and turns into false. Saves made before the failure are not undone here, so a
		/// false result can leave partial records.
		/// </summary>
		public static bool completed(FieldWorkOrderObject data, bool changed)
		{
			try
			{
				// The status flags are written onto a fresh copy read by ID, not onto
				// data.fieldWorkOrder, so the caller's in-memory object keeps its old completion
				// flags. A null result throws here and the method returns false.
				FieldWorkOrderDB fieldWorkOrder = FieldWorkOrderDB_Manager.getFieldWorkOrder(data.fieldWorkOrder.fieldWorkOrderID, Global.navigationState.userDatabase);
				// varieties need manual cleaning

				// 1 mark fieldworkorder complete...
				fieldWorkOrder.completed = !changed;
				// Exactly one of the two flags ends up true: changed false gives completed true
				// and completedWithChanges false, and changed true gives the reverse.
				fieldWorkOrder.completedWithChanges = changed;
				FieldWorkOrderDB_Manager.Save(fieldWorkOrder, Global.navigationState.userDatabase);

				// Seed reconciliation makes cropPlantingVarietyList match
				// fieldWorkOrderSeedRateList: varieties with no seed rate are deleted, and seed
				// rates with no variety get a new one.
				if (data.fieldWorkOrder.isSeedWorkOrder)
				{

					List<CropPlantingVarietyDB> varietiesToDelete = new List<CropPlantingVarietyDB>();

					foreach (CropPlantingVarietyDB cropPlantingVariety in data.cropPlantingVarietyList)
					{
						// Example: varieties A and B, with seed rates pointing at A and at an
						// empty ID. B has no referencing seed rate, so it is queued for deletion;
						// A stays.
						if (data.fieldWorkOrderSeedRateList.Where(seedrate => seedrate.cropPlantingVarietyID == cropPlantingVariety.cropPlantingVarietyID).ToList().Count == 0)
						{
							varietiesToDelete.Add(cropPlantingVariety);
						}

					}

					// Deletion happens in a second pass because removing from
					// cropPlantingVarietyList while the loop above enumerates it would throw
					// InvalidOperationException.
					foreach (CropPlantingVarietyDB cropPlantingVariety in varietiesToDelete)
					{
						CropPlantingVarietyDB_Manager.Delete(cropPlantingVariety);
						data.cropPlantingVarietyList.Remove(cropPlantingVariety);
					}

					foreach (FieldWorkOrderSeedRateDB fieldWorkOrderSeedRateDB in data.fieldWorkOrderSeedRateList)
					{
						CropPlantingVarietyDB cpvdb = null;

						// A null ID, or one equal to Guid.Empty's string form, counts as no link.
						// A non-empty ID that matches no remaining variety also leaves cpvdb null
						// and falls through to creation.
						if (fieldWorkOrderSeedRateDB.cropPlantingVarietyID != null && fieldWorkOrderSeedRateDB.cropPlantingVarietyID != Guid.Empty.ToString())
						{
							cpvdb = data.cropPlantingVarietyList.FirstOrDefault(cpv => cpv.cropPlantingVarietyID == fieldWorkOrderSeedRateDB.cropPlantingVarietyID);
						}

						if (cpvdb == null)
						{
							// The new ID is written back onto the seed rate so that the
							// FieldOperationSeedRate copied later carries the same variety link.
							cpvdb = new CropPlantingVarietyDB();
							cpvdb.cropPlantingVarietyID = Guid.NewGuid().ToString();
							fieldWorkOrderSeedRateDB.cropPlantingVarietyID = cpvdb.cropPlantingVarietyID;

							// This requires data.cropPlanting to be non-null; otherwise the
							// exception is caught and the method returns false.
							cpvdb.cropPlantingID = data.cropPlanting.cropPlantingID;

							data.cropPlantingVarietyList.Add(cpvdb);
						}

						// Matched and newly created varieties alike take the seed rate's variety,
						// name, rate and unit, so the planting shows what was actually applied.
						cpvdb.cropVarietyID = fieldWorkOrderSeedRateDB.cropVarietyID;
						cpvdb.cropVarietyName = fieldWorkOrderSeedRateDB.cropVarietyName;
						cpvdb.rate = fieldWorkOrderSeedRateDB.rate;
						cpvdb.rateUnit = fieldWorkOrderSeedRateDB.rateUnit;
					}

				}

				// Runs for every order type, not only seed orders, so any variety list on the
				// object is saved, including ones this method created.
				foreach (CropPlantingVarietyDB cropPlantingVariety in data.cropPlantingVarietyList)
				{
					CropPlantingVarietyDB_Manager.Save(cropPlantingVariety);
				}

				// These progress updates read the stored copy's type flags, while the
				// reconciliation above reads data.fieldWorkOrder. A missing planting throws and
				// yields false.
				if (fieldWorkOrder.isSeedWorkOrder)
				{
					CropPlantingDB cropPlantingDB = CropPlantingDB_Manager.getCropPlanting(fieldWorkOrder.cropPlantingID);
					cropPlantingDB.seedingPercentComplete = 100;
					CropPlantingDB_Manager.Save(cropPlantingDB);
				}

				if (fieldWorkOrder.isHarvestWorkOrder)
				{
					CropPlantingDB cropPlantingDB = CropPlantingDB_Manager.getCropPlanting(fieldWorkOrder.cropPlantingID);
					cropPlantingDB.harvestPercentComplete = 100;
					CropPlantingDB_Manager.Save(cropPlantingDB);
				}

				// 2 gen fieldoperation
				FieldOperationDB fieldOperation = new FieldOperationDB();
				// Both timestamps are set to workOrderDate, so the operation is recorded as a
				// single instant. The acting contact comes from Global.navigationState.
				fieldOperation.fieldWorkOrderID = data.fieldWorkOrder.fieldWorkOrderID;
				fieldOperation.farmContactID = Global.navigationState.theFarmContact.farmContactID;
				fieldOperation.acres = data.fieldWorkOrder.acres;
				fieldOperation.cropPlantingID = data.fieldWorkOrder.cropPlantingID;
				fieldOperation.startTimeStamp = data.fieldWorkOrder.workOrderDate;
				fieldOperation.endTimeStamp = data.fieldWorkOrder.workOrderDate;
				fieldOperation.fieldID = data.fieldWorkOrder.fieldID;
				fieldOperation.fieldRegionID = data.fieldWorkOrder.fieldRegionID;
				fieldOperation.notes = data.fieldWorkOrder.notes;

				// The parent is saved before any child record, and each child then copies
				// fieldOperation.fieldOperationID. Every child also keeps the ID of the work order
				// line item it was copied from.
				FieldOperationDB_Manager.Save(fieldOperation);

				// One FieldOperationBlend per blend line item. A null list here, or in any of the
				// loops below, throws and the method returns false.
				foreach (FieldWorkOrderBlendDB blend in data.fieldWorkOrderBlendList)
				{
					FieldOperationBlendDB fieldOperationBlend = new FieldOperationBlendDB();
					fieldOperationBlend.fieldOperationID = fieldOperation.fieldOperationID;
					fieldOperationBlend.blendID = blend.blendID;
					fieldOperationBlend.rate = blend.rate;
					fieldOperationBlend.rateUnit = blend.rateUnit;
					fieldOperationBlend.fieldWorkOrderBlendID = blend.fieldWorkOrderBlendID;

					FieldOperationBlendDB_Manager.Save(fieldOperationBlend);
				}

				foreach (FieldWorkOrderFertilizerDB fieldWorkOrderFertilizerDB in data.fieldWorkOrderFertilizerList)
				{
					FieldOperationFertilizerDB fieldOperationFertilizerDB = new FieldOperationFertilizerDB();
					fieldOperationFertilizerDB.fieldOperationID = fieldOperation.fieldOperationID;
					fieldOperationFertilizerDB.fertilizerID = fieldWorkOrderFertilizerDB.fertilizerID;
					fieldOperationFertilizerDB.rate = fieldWorkOrderFertilizerDB.rate;
					fieldOperationFertilizerDB.rateUnit = fieldWorkOrderFertilizerDB.rateUnit;
					fieldOperationFertilizerDB.fieldWorkOrderFertilizerID = fieldWorkOrderFertilizerDB.fieldWorkOrderFertilizerID;

					FieldOperationFertilizerDB_Manager.Save(fieldOperationFertilizerDB);
				}
				foreach (FieldWorkOrderFieldWorkDB fieldWorkOrderFieldWorkDB in data.fieldWorkOrderFieldWorkList)
				{
					FieldOperationFieldWorkDB fieldOperationFieldWorkDB = new FieldOperationFieldWorkDB();
					fieldOperationFieldWorkDB.fieldOperationID = fieldOperation.fieldOperationID;
					fieldOperationFieldWorkDB.fieldWorkType = fieldWorkOrderFieldWorkDB.fieldWorkType;
					fieldOperationFieldWorkDB.fieldWorkOrderFieldWorkID = fieldWorkOrderFieldWorkDB.fieldWorkOrderFieldWorkID;

					FieldOperationFieldWorkDB_Manager.Save(fieldOperationFieldWorkDB);
				}

				// Harvest operation notes are always set to an empty string; only the operation
				// type is copied from the work order.
				foreach (FieldWorkOrderHarvestDB fieldWorkOrderHarvestDB in data.fieldWorkOrderHarvestList)
				{
					FieldOperationHarvestDB fieldOperationHarvestDB = new FieldOperationHarvestDB();
					fieldOperationHarvestDB.fieldOperationID = fieldOperation.fieldOperationID;
					fieldOperationHarvestDB.harvestOperationType = fieldWorkOrderHarvestDB.harvestOperationType;
					fieldOperationHarvestDB.notes = "";
					fieldOperationHarvestDB.fieldWorkOrderHarvestID = fieldWorkOrderHarvestDB.fieldWorkOrderHarvestID;

					FieldOperationHarvestDB_Manager.Save(fieldOperationHarvestDB);
				}

				foreach (FieldWorkOrderProductDB fieldWorkOrderProductDB in data.fieldWorkOrderProductList)
				{
					FieldOperationProductDB fieldOperationProductDB = new FieldOperationProductDB();
					fieldOperationProductDB.fieldOperationID = fieldOperation.fieldOperationID;
					fieldOperationProductDB.herbicideID = fieldWorkOrderProductDB.herbicideID;
					fieldOperationProductDB.herbicide = fieldWorkOrderProductDB.herbicide;
					fieldOperationProductDB.rate = fieldWorkOrderProductDB.rate;
					fieldOperationProductDB.rateType = fieldWorkOrderProductDB.rateType;
					fieldOperationProductDB.notes = fieldWorkOrderProductDB.notes;
					fieldOperationProductDB.totalQuantityOfProduct = fieldWorkOrderProductDB.totalQuantityOfProduct;
					fieldOperationProductDB.totalQuantityUnit = fieldWorkOrderProductDB.totalQuantityUnit;
					fieldOperationProductDB.hoursRainfast = fieldWorkOrderProductDB.hoursRainfast;
					fieldOperationProductDB.herbicideGroup = fieldWorkOrderProductDB.herbicideGroup;
					fieldOperationProductDB.fieldWorkOrderProductID = fieldWorkOrderProductDB.fieldWorkOrderProductID;

					FieldOperationProductDB_Manager.Save(fieldOperationProductDB);
				}

				// The seed rates are copied after reconciliation, so cropPlantingVarietyID holds
				// any IDs created above.
				foreach (FieldWorkOrderSeedRateDB fieldWorkOrderSeedRateDB in data.fieldWorkOrderSeedRateList)
				{
					FieldOperationSeedRateDB fieldOperationSeedRateDB = new FieldOperationSeedRateDB();
					fieldOperationSeedRateDB.fieldOperationID = fieldOperation.fieldOperationID;
					fieldOperationSeedRateDB.fieldWorkOrderSeedRateID = fieldWorkOrderSeedRateDB.fieldWorkOrderSeedRateID;
					fieldOperationSeedRateDB.rate = fieldWorkOrderSeedRateDB.rate;
					fieldOperationSeedRateDB.rateUnit = fieldWorkOrderSeedRateDB.rateUnit;
					fieldOperationSeedRateDB.cropPlantingVarietyID = fieldWorkOrderSeedRateDB.cropPlantingVarietyID;
					fieldOperationSeedRateDB.cropVarietyID = fieldWorkOrderSeedRateDB.cropVarietyID;
					fieldOperationSeedRateDB.cropVarietyName = fieldWorkOrderSeedRateDB.cropVarietyName;

					FieldOperationSeedRateDB_Manager.Save(fieldOperationSeedRateDB);
				}

				// Objects built by the loaders start with the empty yieldList from the
				// constructor, so only yields the caller has added are saved here.
				foreach (CropPlantingYieldDB cropPlantingYield in data.yieldList)
				{
					CropPlantingYieldDB_Manager.Save(cropPlantingYield);
				}
			}
			catch (System.Exception e)
			{
				Console.WriteLine("FieldWorkOrderLogic.completed: EXCEPTION" + e.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds an unsaved yield record with a new GUID as its ID and the other values passed
		/// through unchanged. previousDateChanged starts at "0", and dateChanged is the local
		/// current time in ticks (100-nanosecond units since year 1), formatted with the invariant
		/// culture so it has no separators or locale digits.
		/// </summary>
		public static CropPlantingYieldDB createCropPlantingYield(string cropPlantingID, string cropPlantingVarietyID, double yield, string protein, string yieldUnit, string bushelWeight, string bushelWeightUnit, string dockage, string percentGreen, string percentFusarium, string totalQuantity, string totalQuantityUnit)
		{
			return new CropPlantingYieldDB
			{
				cropPlantingYieldID = Guid.NewGuid().ToString(),
				cropPlantingID = cropPlantingID,
				cropPlantingVarietyID = cropPlantingVarietyID,
				yield = yield,
				protein = protein,
				yieldUnit = yieldUnit,
				bushelWeight = bushelWeight,
				bushelWeightUnit = bushelWeightUnit,
				dockage = dockage,
				percentGreen = percentGreen,
				percentFusarium = percentFusarium,
				totalQuantity = totalQuantity,
				totalQuantityUnit = totalQuantityUnit,

				previousDateChanged = "0",
				dateChanged = DateTime.Now.Ticks.ToString(CultureInfo.InvariantCulture),
			};

		}

		/// <summary>
		/// Compares the work order records first, then the six line-item lists: blend, fertilizer,
		/// field work, harvest, product and seed rate. Each list must have equal counts and equal
		/// items at each index. The field, planting, variety, fertilizer, blend and yield lists are
		/// not compared. A null list on either side throws.
		/// </summary>
		public static bool Equal(FieldWorkOrderObject w1, FieldWorkOrderObject w2)
		{
			bool noEqual = false;

			if (!FieldWorkOrderDB_Manager.DataIsTheSameAs(w1.fieldWorkOrder, w2.fieldWorkOrder))
				return false;

			if (w1.fieldWorkOrderBlendList.Count != w2.fieldWorkOrderBlendList.Count)
			{
				return noEqual;
			}
			// HACK does not account for possible reordering
			for (int i = 0; i < w1.fieldWorkOrderBlendList.Count; i++)
			{
				FieldWorkOrderBlendDB fw1 = w1.fieldWorkOrderBlendList[i];
				FieldWorkOrderBlendDB fw2 = w2.fieldWorkOrderBlendList[i];

				if (!FieldWorkOrderBlendDB_Manager.DataIsTheSameAs(fw1, fw2))
					return false;
			}


			if (w1.fieldWorkOrderFertilizerList.Count != w2.fieldWorkOrderFertilizerList.Count)
			{
				return noEqual;
			}
			// HACK does not account for possible reordering
			for (int i = 0; i < w1.fieldWorkOrderFertilizerList.Count; i++)
			{
				FieldWorkOrderFertilizerDB fw1 = w1.fieldWorkOrderFertilizerList[i];
				FieldWorkOrderFertilizerDB fw2 = w2.fieldWorkOrderFertilizerList[i];

				if (!FieldWorkOrderFertilizerDB_Manager.DataIsTheSameAs(fw1, fw2))
					return false;
			}

			if (w1.fieldWorkOrderFieldWorkList.Count != w2.fieldWorkOrderFieldWorkList.Count)
			{
				return noEqual;
			}
			// HACK does not account for possible reordering
			for (int i = 0; i < w1.fieldWorkOrderFieldWorkList.Count; i++)
			{
				FieldWorkOrderFieldWorkDB fw1 = w1.fieldWorkOrderFieldWorkList[i];
				FieldWorkOrderFieldWorkDB fw2 = w2.fieldWorkOrderFieldWorkList[i];

				if (!FieldWorkOrderFieldWorkDB_Manager.DataIsTheSameAs(fw1, fw2))
					return false;
			}

			if (w1.fieldWorkOrderHarvestList.Count != w2.fieldWorkOrderHarvestList.Count)
			{
				return noEqual;
			}
			// HACK does not account for possible reordering
			for (int i = 0; i < w1.fieldWorkOrderHarvestList.Count; i++)
			{
				FieldWorkOrderHarvestDB fw1 = w1.fieldWorkOrderHarvestList[i];
				FieldWorkOrderHarvestDB fw2 = w2.fieldWorkOrderHarvestList[i];

				if (!FieldWorkOrderHarvestDB_Manager.DataIsTheSameAs(fw1, fw2))
					return false;
			}

			if (w1.fieldWorkOrderProductList.Count != w2.fieldWorkOrderProductList.Count)
			{
				return noEqual;
			}
			// HACK does not account for possible reordering
			for (int i = 0; i < w1.fieldWorkOrderProductList.Count; i++)
			{
				FieldWorkOrderProductDB fw1 = w1.fieldWorkOrderProductList[i];
				FieldWorkOrderProductDB fw2 = w2.fieldWorkOrderProductList[i];

				if (!FieldWorkOrderProductDB_Manager.DataIsTheSameAs(fw1, fw2))
					return false;
			}

			if (w1.fieldWorkOrderSeedRateList.Count != w2.fieldWorkOrderSeedRateList.Count)
			{
				return noEqual;
			}
			// HACK does not account for possible reordering
			for (int i = 0; i < w1.fieldWorkOrderSeedRateList.Count; i++)
			{
				FieldWorkOrderSeedRateDB fw1 = w1.fieldWorkOrderSeedRateList[i];
				FieldWorkOrderSeedRateDB fw2 = w2.fieldWorkOrderSeedRateList[i];

				if (!FieldWorkOrderSeedRateDB_Manager.DataIsTheSameAs(fw1, fw2))
					return false;
			}

			return true;
		}
	}

	/// <summary>
	/// The unit the loaders build and the static helpers consume: one work order together with its
	/// related records and line-item lists.
	/// </summary>
	public class FieldWorkOrderObject
	{
		public FieldWorkOrderDB fieldWorkOrder;
		public FieldWorkOrderPriorityDB fieldWorkOrderPriority;
		public FieldDB field;
		public CropPlantingDB cropPlanting;
		public List<CropPlantingVarietyDB> cropPlantingVarietyList;
		public List<FieldWorkOrderBlendDB> fieldWorkOrderBlendList;
		public List<FieldWorkOrderFertilizerDB> fieldWorkOrderFertilizerList;
		public List<FieldWorkOrderFieldWorkDB> fieldWorkOrderFieldWorkList;
		public List<FieldWorkOrderHarvestDB> fieldWorkOrderHarvestList;
		public List<FieldWorkOrderProductDB> fieldWorkOrderProductList;
		public List<FieldWorkOrderSeedRateDB> fieldWorkOrderSeedRateList;
		public List<FertilizerDB> fertilizerList;
		public List<BlendDB> blendList;

		/// <summary>
		/// Filled only by callers; completed saves each entry, and createCropPlantingYield builds
		/// entries for it.
		/// </summary>
		public List<CropPlantingYieldDB> yieldList;

		public string cellDisplayHeader;
		public FieldWorkOrderObject Original;
		public bool CompleteJobImmediately;

		/// <summary>
		/// Every reference starts non-null, with new empty records and empty lists. A freshly built
		/// object can therefore be passed to completed or Equal without null lists, though the
		/// loaders may later overwrite field and cropPlanting with null.
		/// </summary>
		public FieldWorkOrderObject()
		{
			fieldWorkOrder = new FieldWorkOrderDB();
			fieldWorkOrderPriority = new FieldWorkOrderPriorityDB();
			field = new FieldDB();
			cropPlanting = new CropPlantingDB();
			cropPlantingVarietyList = new List<CropPlantingVarietyDB>();
			fieldWorkOrderBlendList = new List<FieldWorkOrderBlendDB>();
			fieldWorkOrderFertilizerList = new List<FieldWorkOrderFertilizerDB>();
			fieldWorkOrderFieldWorkList = new List<FieldWorkOrderFieldWorkDB>();
			fieldWorkOrderHarvestList = new List<FieldWorkOrderHarvestDB>();
			fieldWorkOrderProductList = new List<FieldWorkOrderProductDB>();
			fieldWorkOrderSeedRateList = new List<FieldWorkOrderSeedRateDB>();
			fertilizerList = new List<FertilizerDB>();
			blendList = new List<BlendDB>();

			yieldList = new List<CropPlantingYieldDB>();
		}

		/// <summary>
		/// Property wrapper over the public cellDisplayHeader field, which the loaders assign
		/// directly. Setting it raises no change notification.
		/// </summary>
		public string CellDisplayHeader
		{
			get
			{
				return cellDisplayHeader;
			}
			set
			{
				cellDisplayHeader = value;
			}
		}
	}
}
