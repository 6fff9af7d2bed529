/*
 * Builds, copies, compares, saves and deletes field work orders, each held in memory as a
 * FieldWorkOrderObject: a header row, a priority row, the field and crop planting it belongs to,
 * and lists of blends, fertilizers, field work, harvests, products, seed rates and crop planting
 * varieties. LoadFromFieldWorkOrderDB fills an object from the database and records a snapshot in
 * Original, which ChangesExist and DataUnchanged later compare against. Callers then change the
 * lists through the add and remove helpers, and Save writes everything back. For seed work orders,
 * Save first makes the crop planting varieties match the seed rates. Two comparison methods let
 * lists of work orders be sorted by field name (with embedded numbers compared by value) or by the
 * start of their work window, which may be worked out from a weekday range such as "Mon-Fri".
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace BelroVan
{
	public static class FieldWorkOrderObject_Manager
	{
		/// <summary>
		/// Assembles a FieldWorkOrderObject around an existing header row, taking every related row
		/// from FieldWorkOrderDB_Manager. For seed work orders it also creates seed-rate rows for
		/// crop planting varieties that lack one, so the editor has a rate to show for each
		/// variety. isAdd chooses when Original is captured: before anything is loaded when adding,
		/// and after everything is loaded when editing.
		/// </summary>
		public static FieldWorkOrderObject LoadFromFieldWorkOrderDB(string farmId, FieldWorkOrderDB fieldWorkOrderDB, bool isAdd)
		{
			// The farm seed-rate lookup below runs against the current user's database.
			UserDatabase userDatabase = Global.navigationState.userDatabase;

			FieldWorkOrderObject fieldWorkOrderObject = new FieldWorkOrderObject();
			// When adding, the snapshot is cloned from a blank object, so ChangesExist compares
			// against the defaults and any content loaded below counts as a change.
			if (isAdd)
			{
				//sets the default values
				fieldWorkOrderObject.Original = fieldWorkOrderObject.Clone();
			}

			fieldWorkOrderObject.fieldWorkOrder = fieldWorkOrderDB;
			// A work order without a stored priority gets a fresh priority row keyed to the same
			// work order ID, so later code and Clone can read fieldWorkOrderPriority without a
			// null check.
			fieldWorkOrderObject.fieldWorkOrderPriority = FieldWorkOrderDB_Manager.FieldWorkOrderPriority(fieldWorkOrderDB);
			if (fieldWorkOrderObject.fieldWorkOrderPriority == null)
			{
				fieldWorkOrderObject.fieldWorkOrderPriority = new FieldWorkOrderPriorityDB();
				fieldWorkOrderObject.fieldWorkOrderPriority.fieldWorkOrderID = fieldWorkOrderDB.fieldWorkOrderID;
			}
			fieldWorkOrderObject.field = FieldWorkOrderDB_Manager.FieldDB(fieldWorkOrderDB);
			fieldWorkOrderObject.cropPlanting = FieldWorkOrderDB_Manager.CropPlantingDB(fieldWorkOrderDB);
			// The varieties are looked up from the crop planting a second time, so the list comes
			// straight from the stored crop planting of this header.
			fieldWorkOrderObject.cropPlantingVarietyList = CropPlantingDB_Manager.CropPlantingVarieties(FieldWorkOrderDB_Manager.CropPlantingDB(fieldWorkOrderDB));
			fieldWorkOrderObject.fieldWorkOrderFieldWorkList = FieldWorkOrderDB_Manager.FieldWork(fieldWorkOrderDB);
			fieldWorkOrderObject.fieldWorkOrderHarvestList = FieldWorkOrderDB_Manager.Harvests(fieldWorkOrderDB);
			fieldWorkOrderObject.fieldWorkOrderBlendList = FieldWorkOrderDB_Manager.Blends(fieldWorkOrderDB);
			fieldWorkOrderObject.fieldWorkOrderFertilizerList = FieldWorkOrderDB_Manager.Fertilizers(fieldWorkOrderDB);
			fieldWorkOrderObject.fieldWorkOrderProductList = FieldWorkOrderDB_Manager.Products(fieldWorkOrderDB);
			fieldWorkOrderObject.fieldWorkOrderSeedRateList = FieldWorkOrderDB_Manager.SeedRates(fieldWorkOrderDB);
			if (fieldWorkOrderDB.isSeedWorkOrder)
			{ //make seed rates for all non-duplicated cropplantingvarieties
				// In add mode, one new seed rate is built for each variety in
				// cropPlantingVarietyList and appended to the list loaded on the previous lines.
				if (isAdd)
				{
					foreach (var cpv in fieldWorkOrderObject.cropPlantingVarietyList)
					{
						var newSeedRate = new FieldWorkOrderSeedRateDB();
						newSeedRate.cropPlantingVarietyID = cpv.cropPlantingVarietyID;
						newSeedRate.cropVarietyID = cpv.cropVarietyID;
						newSeedRate.cropVarietyName = cpv.cropVarietyName;
						newSeedRate.fieldWorkOrderID = fieldWorkOrderDB.fieldWorkOrderID;

						// A farm-level seed rate for this farm and crop variety is used only when
						// exactly one is found. With zero or several matches, the branch below
						// falls back to the rate stored on the crop planting variety.
						var farmSeeds = FarmSeedRateCalcDB_Manager.getSeedRatesByFarmAndCropVariety(farmId, newSeedRate.cropVarietyID, userDatabase);
						if (farmSeeds.Count == 1)
						{
							var farmSeed = farmSeeds[0];
							// An altSeedingRate of 0 means there is no alternate rate. For
							// example, with seedingRate 1.5 and altSeedingRate 0 the new row gets
							// 1.5 and seedingRateUnit, while altSeedingRate 2 would give 2 and
							// altSeedingRateUnit.
							if (farmSeed.altSeedingRate == 0)
							{ //no alt seeding rate, use default
								newSeedRate.rate = farmSeed.seedingRate;
								newSeedRate.rateUnit = farmSeed.seedingRateUnit;
							}
							else
							{ //use alt seeding rate
								newSeedRate.rate = farmSeed.altSeedingRate;
								newSeedRate.rateUnit = farmSeed.altSeedingRateUnit;
							}
						}
						else
						{
							newSeedRate.rate = cpv.rate;
							newSeedRate.rateUnit = cpv.rateUnit;
						}

						fieldWorkOrderObject.fieldWorkOrderSeedRateList.Add(newSeedRate);
					}
				}
				else //find and add cropPlantingVarietyID's that don't appear in the seedrates
				{
					// In edit mode the stored seed rates are fetched again and used only to find
					// which varieties already have a rate. A variety gets a new row, carrying its
					// own rate and unit, only when no stored seed rate has its
					// cropPlantingVarietyID.
					List<FieldWorkOrderSeedRateDB> seedRateList = FieldWorkOrderDB_Manager.SeedRates(fieldWorkOrderDB);

					foreach (var cropPlantingVariety in fieldWorkOrderObject.cropPlantingVarietyList)
					{
						if (!seedRateList.Any(t => t.cropPlantingVarietyID == cropPlantingVariety.cropPlantingVarietyID))
						{
							var newSeedRate = new FieldWorkOrderSeedRateDB();
							newSeedRate.cropPlantingVarietyID = cropPlantingVariety.cropPlantingVarietyID;
							newSeedRate.cropVarietyID = cropPlantingVariety.cropVarietyID;
							newSeedRate.cropVarietyName = cropPlantingVariety.cropVarietyName;
							newSeedRate.fieldWorkOrderID = fieldWorkOrderDB.fieldWorkOrderID;
							newSeedRate.rate = cropPlantingVariety.rate;
							newSeedRate.rateUnit = cropPlantingVariety.rateUnit;

							fieldWorkOrderObject.fieldWorkOrderSeedRateList.Add(newSeedRate);
						}
					}
				}
			}

			// When editing, the snapshot is taken after the seed rates are added, so those added
			// rows are part of the baseline and don't count as unsaved changes on their own.
			if (!isAdd)
			{
				//sets the default values
				fieldWorkOrderObject.Original = fieldWorkOrderObject.Clone();
			}
			return fieldWorkOrderObject;
		}

		/// <summary>
		/// Builds a field-by-field copy of the header, the priority and the six detail lists, so
		/// later edits to the source don't reach the snapshot. The field, crop planting and crop
		/// planting variety list are not copied, and the new object keeps whatever its constructor
		/// gives them. The copy relies on the constructor creating non-null fieldWorkOrder,
		/// fieldWorkOrderPriority and detail lists to write into.
		/// </summary>
		public static FieldWorkOrderObject Clone(this FieldWorkOrderObject source)
		{
			FieldWorkOrderObject clone = new FieldWorkOrderObject();

			clone.fieldWorkOrder.acres = source.fieldWorkOrder.acres;
			clone.fieldWorkOrder.approvedByConsultant = source.fieldWorkOrder.approvedByConsultant;
			clone.fieldWorkOrder.approvedByFarmer = source.fieldWorkOrder.approvedByFarmer;
			clone.fieldWorkOrder.cancelledByConsultant = source.fieldWorkOrder.cancelledByConsultant;
			clone.fieldWorkOrder.cancelledByFarmer = source.fieldWorkOrder.cancelledByFarmer;
			clone.fieldWorkOrder.completed = source.fieldWorkOrder.completed;
			clone.fieldWorkOrder.completedWithChanges = source.fieldWorkOrder.completedWithChanges;
			clone.fieldWorkOrder.cropPlantingID = source.fieldWorkOrder.cropPlantingID;
			clone.fieldWorkOrder.dateChanged = source.fieldWorkOrder.dateChanged;
			clone.fieldWorkOrder.description = source.fieldWorkOrder.description;
			clone.fieldWorkOrder.farmContactID = source.fieldWorkOrder.farmContactID;
			clone.fieldWorkOrder.fieldID = source.fieldWorkOrder.fieldID;
			clone.fieldWorkOrder.fieldRegionID = source.fieldWorkOrder.fieldRegionID;
			clone.fieldWorkOrder.fieldWorkOrderID = source.fieldWorkOrder.fieldWorkOrderID;
			clone.fieldWorkOrder.fieldWorkOrderID = source.fieldWorkOrder.fieldWorkOrderID;
			clone.fieldWorkOrder.isFertilizerWorkOrder = source.fieldWorkOrder.isFertilizerWorkOrder;
			clone.fieldWorkOrder.isFieldWorkWorkOrder = source.fieldWorkOrder.isFieldWorkWorkOrder;
			clone.fieldWorkOrder.isHarvestWorkOrder = source.fieldWorkOrder.isHarvestWorkOrder;
			clone.fieldWorkOrder.isSeedWorkOrder = source.fieldWorkOrder.isSeedWorkOrder;
			clone.fieldWorkOrder.isSoilTestWorkOrder = source.fieldWorkOrder.isSoilTestWorkOrder;
			clone.fieldWorkOrder.isSprayWorkOrder = source.fieldWorkOrder.isSprayWorkOrder;
			clone.fieldWorkOrder.isVariableRateWorkOrder = source.fieldWorkOrder.isVariableRateWorkOrder;
			clone.fieldWorkOrder.isWeedObservationWorkOrder = source.fieldWorkOrder.isWeedObservationWorkOrder;
			clone.fieldWorkOrder.notes = source.fieldWorkOrder.notes;
			clone.fieldWorkOrder.previousDateChanged = source.fieldWorkOrder.previousDateChanged;
			clone.fieldWorkOrder.window = source.fieldWorkOrder.window;
			clone.fieldWorkOrder.windowEnd = source.fieldWorkOrder.windowEnd;
			clone.fieldWorkOrder.windowStart = source.fieldWorkOrder.windowStart;
			clone.fieldWorkOrder.workOrderDate = source.fieldWorkOrder.workOrderDate;

			clone.fieldWorkOrderPriority.dateChanged = source.fieldWorkOrderPriority.dateChanged;
			clone.fieldWorkOrderPriority.fieldWorkOrderID = source.fieldWorkOrderPriority.fieldWorkOrderID;
			clone.fieldWorkOrderPriority.previousDateChanged = source.fieldWorkOrderPriority.previousDateChanged;
			clone.fieldWorkOrderPriority.priority = source.fieldWorkOrderPriority.priority;
			clone.fieldWorkOrderPriority.priorityDescription = source.fieldWorkOrderPriority.priorityDescription;
			clone.fieldWorkOrderPriority.sortOrder = source.fieldWorkOrderPriority.sortOrder;

			// Each detail row is recreated as a new instance with the same ID, so comparers that
			// match rows by value or ID still pair the snapshot rows with the edited rows.
			foreach (var source_fieldworkorderblend in source.fieldWorkOrderBlendList)
			{
				var clone_fieldworkorderblend = new FieldWorkOrderBlendDB();
				clone_fieldworkorderblend.blendID = source_fieldworkorderblend.blendID;
				clone_fieldworkorderblend.dateChanged = source_fieldworkorderblend.dateChanged;
				clone_fieldworkorderblend.fieldWorkOrderBlendID = source_fieldworkorderblend.fieldWorkOrderBlendID;
				clone_fieldworkorderblend.fieldWorkOrderID = source_fieldworkorderblend.fieldWorkOrderID;
				clone_fieldworkorderblend.previousDateChanged = source_fieldworkorderblend.previousDateChanged;
				clone_fieldworkorderblend.rate = source_fieldworkorderblend.rate;
				clone_fieldworkorderblend.rateUnit = source_fieldworkorderblend.rateUnit;
				clone_fieldworkorderblend.sortOrder = source_fieldworkorderblend.sortOrder;
				clone_fieldworkorderblend.totalQuantityOfProduct = source_fieldworkorderblend.totalQuantityOfProduct;
				clone_fieldworkorderblend.totalQuantityUnit = source_fieldworkorderblend.totalQuantityUnit;
				clone.fieldWorkOrderBlendList.Add(clone_fieldworkorderblend);
			}
			foreach (var source_fieldworkorderfertilizer in source.fieldWorkOrderFertilizerList)
			{
				var clone_fieldworkorderfertilizer = new FieldWorkOrderFertilizerDB();
				clone_fieldworkorderfertilizer.dateChanged = source_fieldworkorderfertilizer.dateChanged;
				clone_fieldworkorderfertilizer.fertilizerID = source_fieldworkorderfertilizer.fertilizerID;
				clone_fieldworkorderfertilizer.fieldWorkOrderFertilizerID = source_fieldworkorderfertilizer.fieldWorkOrderFertilizerID;
				clone_fieldworkorderfertilizer.fieldWorkOrderID = source_fieldworkorderfertilizer.fieldWorkOrderID;
				clone_fieldworkorderfertilizer.previousDateChanged = source_fieldworkorderfertilizer.previousDateChanged;
				clone_fieldworkorderfertilizer.rate = source_fieldworkorderfertilizer.rate;
				clone_fieldworkorderfertilizer.rateUnit = source_fieldworkorderfertilizer.rateUnit;
				clone_fieldworkorderfertilizer.sortOrder = source_fieldworkorderfertilizer.sortOrder;
				clone_fieldworkorderfertilizer.totalQuantityOfProduct = source_fieldworkorderfertilizer.totalQuantityOfProduct;
				clone_fieldworkorderfertilizer.totalQuantityUnit = source_fieldworkorderfertilizer.totalQuantityUnit;
				clone.fieldWorkOrderFertilizerList.Add(clone_fieldworkorderfertilizer);
			}
			foreach (var source_fieldworkorderfieldwork in source.fieldWorkOrderFieldWorkList)
			{
				var clone_fieldworkorderfieldwork = new FieldWorkOrderFieldWorkDB();
				clone_fieldworkorderfieldwork.dateChanged = source_fieldworkorderfieldwork.dateChanged;
				clone_fieldworkorderfieldwork.description = source_fieldworkorderfieldwork.description;
				clone_fieldworkorderfieldwork.fieldWorkOrderFieldWorkID = source_fieldworkorderfieldwork.fieldWorkOrderFieldWorkID;
				clone_fieldworkorderfieldwork.fieldWorkOrderID = source_fieldworkorderfieldwork.fieldWorkOrderID;
				clone_fieldworkorderfieldwork.fieldWorkType = source_fieldworkorderfieldwork.fieldWorkType;
				clone_fieldworkorderfieldwork.notes = source_fieldworkorderfieldwork.notes;
				clone_fieldworkorderfieldwork.previousDateChanged = source_fieldworkorderfieldwork.previousDateChanged;
				clone.fieldWorkOrderFieldWorkList.Add(clone_fieldworkorderfieldwork);
			}
			foreach (var source_fieldworkorderharvest in source.fieldWorkOrderHarvestList)
			{
				var clone_fieldworkorderharvest = new FieldWorkOrderHarvestDB();
				clone_fieldworkorderharvest.dateChanged = source_fieldworkorderharvest.dateChanged;
				clone_fieldworkorderharvest.description = source_fieldworkorderharvest.description;
				clone_fieldworkorderharvest.fieldWorkOrderHarvestID = source_fieldworkorderharvest.fieldWorkOrderHarvestID;
				clone_fieldworkorderharvest.fieldWorkOrderID = source_fieldworkorderharvest.fieldWorkOrderID;
				clone_fieldworkorderharvest.harvestOperationType = source_fieldworkorderharvest.harvestOperationType;
				clone_fieldworkorderharvest.notes = source_fieldworkorderharvest.notes;
				clone_fieldworkorderharvest.previousDateChanged = source_fieldworkorderharvest.previousDateChanged;
				clone.fieldWorkOrderHarvestList.Add(clone_fieldworkorderharvest);
			}
			foreach (var source_fieldworkorderproduct in source.fieldWorkOrderProductList)
			{
				var clone_fieldworkorderproduct = new FieldWorkOrderProductDB();
				clone_fieldworkorderproduct.dateChanged = source_fieldworkorderproduct.dateChanged;
				clone_fieldworkorderproduct.fieldWorkOrderID = source_fieldworkorderproduct.fieldWorkOrderID;
				clone_fieldworkorderproduct.fieldWorkOrderProductID = source_fieldworkorderproduct.fieldWorkOrderProductID;
				clone_fieldworkorderproduct.herbicide = source_fieldworkorderproduct.herbicide;
				clone_fieldworkorderproduct.herbicideGroup = source_fieldworkorderproduct.herbicideGroup;
				clone_fieldworkorderproduct.herbicideID = source_fieldworkorderproduct.herbicideID;
				clone_fieldworkorderproduct.hoursRainfast = source_fieldworkorderproduct.hoursRainfast;
				clone_fieldworkorderproduct.notes = source_fieldworkorderproduct.notes;
				clone_fieldworkorderproduct.previousDateChanged = source_fieldworkorderproduct.previousDateChanged;
				clone_fieldworkorderproduct.rate = source_fieldworkorderproduct.rate;
				clone_fieldworkorderproduct.rateType = source_fieldworkorderproduct.rateType;
				clone_fieldworkorderproduct.sortOrder = source_fieldworkorderproduct.sortOrder;
				clone_fieldworkorderproduct.totalQuantityOfProduct = source_fieldworkorderproduct.totalQuantityOfProduct;
				clone_fieldworkorderproduct.totalQuantityUnit = source_fieldworkorderproduct.totalQuantityUnit;
				clone.fieldWorkOrderProductList.Add(clone_fieldworkorderproduct);
			}
			foreach (var source_fieldworkorderseedrate in source.fieldWorkOrderSeedRateList)
			{
				var clone_fieldworkorderseedrate = new FieldWorkOrderSeedRateDB();
				clone_fieldworkorderseedrate.cropPlantingVarietyID = source_fieldworkorderseedrate.cropPlantingVarietyID;
				clone_fieldworkorderseedrate.cropVarietyID = source_fieldworkorderseedrate.cropVarietyID;
				clone_fieldworkorderseedrate.cropVarietyName = source_fieldworkorderseedrate.cropVarietyName;
				clone_fieldworkorderseedrate.dateChanged = source_fieldworkorderseedrate.dateChanged;
				clone_fieldworkorderseedrate.fieldWorkOrderID = source_fieldworkorderseedrate.fieldWorkOrderID;
				clone_fieldworkorderseedrate.fieldWorkOrderSeedRateID = source_fieldworkorderseedrate.fieldWorkOrderSeedRateID;
				clone_fieldworkorderseedrate.previousDateChanged = source_fieldworkorderseedrate.previousDateChanged;
				clone_fieldworkorderseedrate.rate = source_fieldworkorderseedrate.rate;
				clone_fieldworkorderseedrate.rateUnit = source_fieldworkorderseedrate.rateUnit;
				clone_fieldworkorderseedrate.totalRequired = source_fieldworkorderseedrate.totalRequired;
				clone_fieldworkorderseedrate.totalRequiredUnit = source_fieldworkorderseedrate.totalRequiredUnit;
				clone.fieldWorkOrderSeedRateList.Add(clone_fieldworkorderseedrate);
			}
			return clone;
		}

		/// <summary>
		/// Runs only for a work order whose header has an ID. It deletes the header through
		/// FieldWorkOrderDB_Manager with the user database, then deletes each seed rate,
		/// fertilizer, blend and product row that FieldWorkOrderDB_Manager returns for that header.
		/// It returns true whether or not anything was deleted.
		/// </summary>
		public static bool Delete(this FieldWorkOrderObject workOrder)
		{
			if (workOrder.fieldWorkOrder.fieldWorkOrderID != null)
			{
				FieldWorkOrderDB_Manager.Delete(workOrder.fieldWorkOrder, Global.navigationState.userDatabase);

				foreach (FieldWorkOrderSeedRateDB seedRateDB in FieldWorkOrderDB_Manager.SeedRates(workOrder.fieldWorkOrder))
				{
					FieldWorkOrderSeedRateDB_Manager.Delete(seedRateDB);
				}
				foreach (FieldWorkOrderFertilizerDB fertilizerDB in FieldWorkOrderDB_Manager.Fertilizers(workOrder.fieldWorkOrder))
				{
					FieldWorkOrderFertilizerDB_Manager.Delete(fertilizerDB);
				}
				foreach (FieldWorkOrderBlendDB blendDB in FieldWorkOrderDB_Manager.Blends(workOrder.fieldWorkOrder))
				{
					FieldWorkOrderBlendDB_Manager.Delete(blendDB);
				}
				foreach (FieldWorkOrderProductDB productDB in FieldWorkOrderDB_Manager.Products(workOrder.fieldWorkOrder))
				{
					FieldWorkOrderProductDB_Manager.Delete(productDB);
				}
			}
			return true;
		}

		/// <summary>
		/// Writes the whole object back. For seed work orders it first makes the varieties match
		/// the seed rates, then saves the varieties, then inserts or updates the header, and
		/// finally saves the priority and the six detail lists. The result is true only when the
		/// header row was inserted or changed. Detail rows are saved even when the result is false.
		/// Any exception is written to the console and turns the result into false, and steps that
		/// ran before the exception are not undone.
		/// </summary>
		public static bool Save(this FieldWorkOrderObject fieldWorkOrderObject)
		{
			bool updated = false;
			try
			{
				UserDatabase userDatabase = Global.navigationState.userDatabase;
				DatabaseWrapper conn = userDatabase.getCon();
				FieldWorkOrderDB fieldworkOrder = fieldWorkOrderObject.fieldWorkOrder;
				FieldWorkOrderDB origFieldworkOrder = null;

				// In a seed work order the seed rates are the authority: a variety with no seed
				// rate pointing at it is deleted, and every seed rate ends up pointing at a
				// variety that carries its values.
				if (fieldworkOrder.isSeedWorkOrder)
				{
					List<CropPlantingVarietyDB> varietiesToDelete = new List<CropPlantingVarietyDB>();
					foreach (CropPlantingVarietyDB cropPlantingVariety in fieldWorkOrderObject.cropPlantingVarietyList)
					{
						//iterate through all the variety IDs to create a list of crop plantings that need to be deleted
						List<FieldWorkOrderSeedRateDB> seedrates = fieldWorkOrderObject.fieldWorkOrderSeedRateList.Where(seedrate => seedrate.cropPlantingVarietyID == cropPlantingVariety.cropPlantingVarietyID).ToList();
						if (seedrates.Count == 0)
						{
							varietiesToDelete.Add(cropPlantingVariety);
						}
					}
					// The deletions are collected first and applied here, because removing from
					// cropPlantingVarietyList while the loop above enumerates it would throw.
					foreach (CropPlantingVarietyDB cpvDB in varietiesToDelete)
					{ //iterate through the list of cropPlantingVarieties that need to be deleted
						CropPlantingVarietyDB_Manager.Delete(cpvDB);
						fieldWorkOrderObject.cropPlantingVarietyList.Remove(cpvDB);
					}

					foreach (FieldWorkOrderSeedRateDB fieldWorkOrderSeedRateDB in fieldWorkOrderObject.fieldWorkOrderSeedRateList)
					{
						CropPlantingVarietyDB cropPlantingVariety = null;
						// A null cropPlantingVarietyID, an empty-GUID string or an ID not found in
						// the list all lead to a new variety with a fresh GUID. The seed rate is
						// re-pointed to that GUID so the two stay linked when saved.
						if (fieldWorkOrderSeedRateDB.cropPlantingVarietyID != null && fieldWorkOrderSeedRateDB.cropPlantingVarietyID != Guid.Empty.ToString())
						{
							cropPlantingVariety = fieldWorkOrderObject.cropPlantingVarietyList.FirstOrDefault(cpv => cpv.cropPlantingVarietyID == fieldWorkOrderSeedRateDB.cropPlantingVarietyID);
						}
						if (cropPlantingVariety == null)
						{
							cropPlantingVariety = new CropPlantingVarietyDB();
							cropPlantingVariety.cropPlantingVarietyID = Guid.NewGuid().ToString();
							fieldWorkOrderSeedRateDB.cropPlantingVarietyID = cropPlantingVariety.cropPlantingVarietyID;
							cropPlantingVariety.cropPlantingID = fieldWorkOrderObject.cropPlanting.cropPlantingID;
							fieldWorkOrderObject.cropPlantingVarietyList.Add(cropPlantingVariety);
						}
						// Existing and new varieties both take their crop variety, name, rate and
						// unit from the seed rate, so edits made on the seed rate reach the crop
						// planting variety.
						cropPlantingVariety.cropVarietyID = fieldWorkOrderSeedRateDB.cropVarietyID;
						cropPlantingVariety.cropVarietyName = fieldWorkOrderSeedRateDB.cropVarietyName;
						cropPlantingVariety.rate = fieldWorkOrderSeedRateDB.rate;
						cropPlantingVariety.rateUnit = fieldWorkOrderSeedRateDB.rateUnit;
					}
				}

				foreach (CropPlantingVarietyDB cpv in fieldWorkOrderObject.cropPlantingVarietyList)
				{
					CropPlantingVarietyDB_Manager.Save(cpv);
				}

				// For seed work orders the fertilizer flag is recomputed from the lists. For
				// example, one blend and no fertilizers sets it to true, and empty lists set it to
				// false.
				if (fieldworkOrder.isSeedWorkOrder)
				{ //make sure this is a fertilizer work order if blends or fertilizers exist
					fieldworkOrder.isFertilizerWorkOrder = (fieldWorkOrderObject.fieldWorkOrderBlendList.Count > 0 || fieldWorkOrderObject.fieldWorkOrderFertilizerList.Count > 0);
				}

				// The stored header with the same ID decides the path: if there is none, the
				// header is inserted; if there is one, it is updated only when DataIsTheSameAs
				// reports a difference.
				List<FieldWorkOrderDB> fieldWorkOrderList = conn.Query<FieldWorkOrderDB>("select * from FieldWorkOrderDB where fieldWorkOrderID=?", fieldworkOrder.fieldWorkOrderID);
				if (fieldWorkOrderList != null && fieldWorkOrderList.Count > 0)
				{
					origFieldworkOrder = fieldWorkOrderList[0];
				}

				if (origFieldworkOrder != null)
				{
					if (!FieldWorkOrderDB_Manager.DataIsTheSameAs(fieldworkOrder, origFieldworkOrder))
					{
						// The change stamp is the current UTC time in ticks, written with
						// invariant culture so the text is the same on every device locale.
						fieldworkOrder.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
						conn.Update(fieldworkOrder);

						// After the local update, the header is turned into JSON and queued with
						// addUploadString under its ID and type name.
						var jsonObject = FieldWorkOrderDB_Sync.toJsonObject(fieldworkOrder, false);

						userDatabase.addUploadString(jsonObject, fieldworkOrder.fieldWorkOrderID, typeof(FieldWorkOrderDB).ToString());
						updated = true;
					}
				}
				else
				{
					FieldWorkOrderDB_Manager.Save(fieldworkOrder, Global.navigationState.userDatabase);
					updated = true;
				}

				// Child rows are saved after the header, and each Save helper stamps its rows with
				// the header ID first.
				FieldWorkOrderPriorityDB_Manager.Save(fieldWorkOrderObject.fieldWorkOrderPriority);
				SaveBlends(fieldWorkOrderObject);
				SaveFertilizers(fieldWorkOrderObject);
				SaveFieldWork(fieldWorkOrderObject);
				SaveHarvests(fieldWorkOrderObject);
				SaveProducts(fieldWorkOrderObject);
				SaveSeedRates(fieldWorkOrderObject);
            }
            catch (Exception ex)
			{
				Console.WriteLine("FieldWorkOrderObject_Manager.Save: EXCEPTION " + ex.ToString());
				return false;
			}
			return updated;
		}

		/// <summary>
		/// Makes the stored seed rates match the in-memory list. Stored rows whose
		/// fieldWorkOrderSeedRateID is missing from the list are deleted, then every listed row is
		/// saved. For example, with A and B stored and B and C in memory, A is deleted and B and C
		/// are saved. The other Save helpers below work the same way on their own lists.
		/// </summary>
		private static void SaveSeedRates(this FieldWorkOrderObject fieldWorkOrderObject)
		{
			List<FieldWorkOrderSeedRateDB> fieldWorkOrderSeedRateList_Database = FieldWorkOrderDB_Manager.SeedRates(fieldWorkOrderObject.fieldWorkOrder);
			List<FieldWorkOrderSeedRateDB> fieldWorkOrderSeedRateList = fieldWorkOrderObject.fieldWorkOrderSeedRateList;

			foreach (FieldWorkOrderSeedRateDB seedrate_old in fieldWorkOrderSeedRateList_Database)
			{
				if (!fieldWorkOrderSeedRateList.Any(seedrate => (seedrate.fieldWorkOrderSeedRateID == seedrate_old.fieldWorkOrderSeedRateID)))
				{
					FieldWorkOrderSeedRateDB_Manager.Delete(seedrate_old);
				}
			}
			foreach (FieldWorkOrderSeedRateDB fieldWorkOrderSeedRateDB in fieldWorkOrderSeedRateList)
			{
				// The header ID is reapplied here because rows added before the header had its
				// final ID would otherwise keep the old value.
				fieldWorkOrderSeedRateDB.fieldWorkOrderID = fieldWorkOrderObject.fieldWorkOrder.fieldWorkOrderID;
				FieldWorkOrderSeedRateDB_Manager.Save(fieldWorkOrderSeedRateDB);
			}
		}

		/// <summary>
		/// Same delete-missing-then-save steps as SaveSeedRates, matched on
		/// fieldWorkOrderFertilizerID.
		/// </summary>
		private static void SaveFertilizers(this FieldWorkOrderObject fieldWorkOrderObject)
		{
			List<FieldWorkOrderFertilizerDB> fieldWorkOrderFertilizerList_Database = FieldWorkOrderDB_Manager.Fertilizers(fieldWorkOrderObject.fieldWorkOrder);
			List<FieldWorkOrderFertilizerDB> fieldWorkOrderFertilizerList = fieldWorkOrderObject.fieldWorkOrderFertilizerList;

			foreach (FieldWorkOrderFertilizerDB fertilizer_old in fieldWorkOrderFertilizerList_Database)
			{
				if (!fieldWorkOrderFertilizerList.Any(fertilizer => (fertilizer.fieldWorkOrderFertilizerID == fertilizer_old.fieldWorkOrderFertilizerID)))
				{
					FieldWorkOrderFertilizerDB_Manager.Delete(fertilizer_old);
				}
			}
			foreach (FieldWorkOrderFertilizerDB fieldWorkOrderFertilizerDB in fieldWorkOrderFertilizerList)
			{
				fieldWorkOrderFertilizerDB.fieldWorkOrderID = fieldWorkOrderObject.fieldWorkOrder.fieldWorkOrderID;
				FieldWorkOrderFertilizerDB_Manager.Save(fieldWorkOrderFertilizerDB);
			}
		}

		/// <summary>
		/// Same delete-missing-then-save steps as SaveSeedRates, matched on fieldWorkOrderBlendID.
		/// </summary>
		private static void SaveBlends(this FieldWorkOrderObject fieldWorkOrderObject)
		{
			List<FieldWorkOrderBlendDB> fieldWorkOrderBlendList_Database = FieldWorkOrderDB_Manager.Blends(fieldWorkOrderObject.fieldWorkOrder);
			List<FieldWorkOrderBlendDB> fieldWorkOrderBlendList = fieldWorkOrderObject.fieldWorkOrderBlendList;

			foreach (FieldWorkOrderBlendDB blend_old in fieldWorkOrderBlendList_Database)
			{
				if (!fieldWorkOrderBlendList.Any(blend => (blend.fieldWorkOrderBlendID == blend_old.fieldWorkOrderBlendID)))
				{
					FieldWorkOrderBlendDB_Manager.Delete(blend_old);
				}
			}
			foreach (FieldWorkOrderBlendDB fieldWorkOrderBlendDB in fieldWorkOrderBlendList)
			{
				fieldWorkOrderBlendDB.fieldWorkOrderID = fieldWorkOrderObject.fieldWorkOrder.fieldWorkOrderID;
				FieldWorkOrderBlendDB_Manager.Save(fieldWorkOrderBlendDB);
			}
		}

		/// <summary>
		/// Same delete-missing-then-save steps as SaveSeedRates, matched on
		/// fieldWorkOrderFieldWorkID.
		/// </summary>
		private static void SaveFieldWork(this FieldWorkOrderObject fieldWorkOrderObject)
		{
			List<FieldWorkOrderFieldWorkDB> fieldWorkOrderFieldWorkList_Database = FieldWorkOrderDB_Manager.FieldWork(fieldWorkOrderObject.fieldWorkOrder);
			List<FieldWorkOrderFieldWorkDB> fieldWorkOrderFieldWorkList = fieldWorkOrderObject.fieldWorkOrderFieldWorkList;

			foreach (FieldWorkOrderFieldWorkDB fieldwork_old in fieldWorkOrderFieldWorkList_Database)
			{
				if (!fieldWorkOrderFieldWorkList.Any(fieldwork => (fieldwork.fieldWorkOrderFieldWorkID == fieldwork_old.fieldWorkOrderFieldWorkID)))
				{
					FieldWorkOrderFieldWorkDB_Manager.Delete(fieldwork_old);
				}
			}
			foreach (FieldWorkOrderFieldWorkDB fieldWorkOrderFieldWorkDB in fieldWorkOrderFieldWorkList)
			{
				fieldWorkOrderFieldWorkDB.fieldWorkOrderID = fieldWorkOrderObject.fieldWorkOrder.fieldWorkOrderID;
				FieldWorkOrderFieldWorkDB_Manager.Save(fieldWorkOrderFieldWorkDB);
			}
		}

		/// <summary>
		/// Same delete-missing-then-save steps as SaveSeedRates, matched on
		/// fieldWorkOrderHarvestID.
		/// </summary>
		private static void SaveHarvests(this FieldWorkOrderObject fieldWorkOrderObject)
		{
			List<FieldWorkOrderHarvestDB> fieldWorkOrderHarvestList_Database = FieldWorkOrderDB_Manager.Harvests(fieldWorkOrderObject.fieldWorkOrder);
			List<FieldWorkOrderHarvestDB> fieldWorkOrderHarvestList = fieldWorkOrderObject.fieldWorkOrderHarvestList;

			foreach (FieldWorkOrderHarvestDB harvest_old in fieldWorkOrderHarvestList_Database)
			{
				if (!fieldWorkOrderHarvestList.Any(fieldwork => (fieldwork.fieldWorkOrderHarvestID == harvest_old.fieldWorkOrderHarvestID)))
				{
					FieldWorkOrderHarvestDB_Manager.Delete(harvest_old);
				}
			}
			foreach (FieldWorkOrderHarvestDB fieldWorkOrderHarvestDB in fieldWorkOrderHarvestList)
			{
				fieldWorkOrderHarvestDB.fieldWorkOrderID = fieldWorkOrderObject.fieldWorkOrder.fieldWorkOrderID;
				FieldWorkOrderHarvestDB_Manager.Save(fieldWorkOrderHarvestDB);
			}
		}

		/// <summary>
		/// Same delete-missing-then-save steps as SaveSeedRates, matched on
		/// fieldWorkOrderProductID.
		/// </summary>
		private static void SaveProducts(this FieldWorkOrderObject fieldWorkOrderObject)
		{
			List<FieldWorkOrderProductDB> fieldWorkOrderProductList_Database = FieldWorkOrderDB_Manager.Products(fieldWorkOrderObject.fieldWorkOrder);
			List<FieldWorkOrderProductDB> fieldWorkOrderProductList = fieldWorkOrderObject.fieldWorkOrderProductList;

			foreach (FieldWorkOrderProductDB product_old in fieldWorkOrderProductList_Database)
			{
				if (!fieldWorkOrderProductList.Any(product => (product.fieldWorkOrderProductID == product_old.fieldWorkOrderProductID)))
				{
					FieldWorkOrderProductDB_Manager.Delete(product_old);
				}
			}
			foreach (FieldWorkOrderProductDB fieldWorkOrderProductDB in fieldWorkOrderProductList)
			{
				fieldWorkOrderProductDB.fieldWorkOrderID = fieldWorkOrderObject.fieldWorkOrder.fieldWorkOrderID;
				FieldWorkOrderProductDB_Manager.Save(fieldWorkOrderProductDB);
			}
		}

		public static bool SetCompleted(this FieldWorkOrderObject fieldWorkOrderObject)
		{
			return false;
		}

		public static bool SetCancelled(this FieldWorkOrderObject fieldWorkOrderObject)
		{
			return false;
		}

		/// <summary>
		/// The add helpers only create a row tied to the current header ID and append it to the
		/// in-memory list. Nothing is written until Save, and ChangesExist will report the new row.
		/// </summary>
		public static FieldWorkOrderFertilizerDB addFertilizer(this FieldWorkOrderObject fieldWorkOrderObject, string fertilizerID, double rate, string RateUnit)
		{
			FieldWorkOrderFertilizerDB fieldWorkOrderFertilizerDB = new FieldWorkOrderFertilizerDB();
			fieldWorkOrderFertilizerDB.fieldWorkOrderID = fieldWorkOrderObject.fieldWorkOrder.fieldWorkOrderID;
			fieldWorkOrderFertilizerDB.fertilizerID = fertilizerID;
			fieldWorkOrderFertilizerDB.rate = rate;
			fieldWorkOrderFertilizerDB.rateUnit = RateUnit;
			fieldWorkOrderObject.fieldWorkOrderFertilizerList.Add(fieldWorkOrderFertilizerDB);
			return fieldWorkOrderFertilizerDB;
		}

		public static FieldWorkOrderBlendDB addBlend(this FieldWorkOrderObject fieldWorkOrderObject, string blendID, double rate, string RateUnit)
		{
			FieldWorkOrderBlendDB fieldWorkOrderBlendDB = new FieldWorkOrderBlendDB();
			fieldWorkOrderBlendDB.fieldWorkOrderID = fieldWorkOrderObject.fieldWorkOrder.fieldWorkOrderID;
			fieldWorkOrderBlendDB.blendID = blendID;
			fieldWorkOrderBlendDB.rate = rate;
			fieldWorkOrderBlendDB.rateUnit = RateUnit;
			fieldWorkOrderObject.fieldWorkOrderBlendList.Add(fieldWorkOrderBlendDB);
			return fieldWorkOrderBlendDB;
		}

		/// <summary>
		/// The variety ID given here may be null or unknown. Save then creates a matching crop
		/// planting variety and rewrites this row's cropPlantingVarietyID to that variety's new
		/// GUID.
		/// </summary>
		public static FieldWorkOrderSeedRateDB addSeedRate(this FieldWorkOrderObject fieldWorkOrderObject, string cropPlantvarietyID, double rate, string RateUnit, string cropVarietyID, string cropVarietyName)
		{
			FieldWorkOrderSeedRateDB fieldWorkOrderSeedRateDB = new FieldWorkOrderSeedRateDB();
			fieldWorkOrderSeedRateDB.fieldWorkOrderID = fieldWorkOrderObject.fieldWorkOrder.fieldWorkOrderID;
			fieldWorkOrderSeedRateDB.cropPlantingVarietyID = cropPlantvarietyID;  //need it listed in Planting Varieties as well as Seed Rate
			fieldWorkOrderSeedRateDB.rate = rate;
			fieldWorkOrderSeedRateDB.rateUnit = RateUnit;
			fieldWorkOrderSeedRateDB.cropVarietyID = cropVarietyID;
			fieldWorkOrderSeedRateDB.cropVarietyName = cropVarietyName;
			fieldWorkOrderObject.fieldWorkOrderSeedRateList.Add(fieldWorkOrderSeedRateDB);
			return fieldWorkOrderSeedRateDB;
		}

		/// <summary>
		/// Sorts the list in place with comparisonField: numbers inside names are compared by
		/// value, and orders without a field go last.
		/// </summary>
		public static void sortByFieldName(this List<FieldWorkOrderObject> FieldWorkOrderObjectList)
		{
			Comparison<FieldWorkOrderObject> comp = comparisonField;
			FieldWorkOrderObjectList.Sort(comp);
		}

		/// <summary>
		/// Sorts the list in place with comparisonWindow: earliest window start first, and orders
		/// whose start can't be worked out go last.
		/// </summary>
		public static void sortByWindow(this List<FieldWorkOrderObject> FieldWorkOrderObjectList)
		{
			Comparison<FieldWorkOrderObject> comp = comparisonWindow;
			FieldWorkOrderObjectList.Sort(comp);
		}

		public static FieldWorkOrderFieldWorkDB addFieldWorkOrderFieldWork(this FieldWorkOrderObject fieldWorkOrderObject, string fieldWorkType)
		{
			FieldWorkOrderFieldWorkDB fieldWorkOrderFieldWorkDB = new FieldWorkOrderFieldWorkDB();
			fieldWorkOrderFieldWorkDB.fieldWorkType = fieldWorkType;
			fieldWorkOrderFieldWorkDB.fieldWorkOrderID = fieldWorkOrderObject.fieldWorkOrder.fieldWorkOrderID;
			fieldWorkOrderObject.fieldWorkOrderFieldWorkList.Add(fieldWorkOrderFieldWorkDB);
			return fieldWorkOrderFieldWorkDB;
		}



		/// <summary>
		/// Reports false whenever Original is null, so objects that never went through
		/// LoadFromFieldWorkOrderDB are never treated as changed.
		/// </summary>
		public static bool ChangesExist(this FieldWorkOrderObject fieldWorkOrderObject)
		{
			bool changes = false;
			if (fieldWorkOrderObject.Original != null)
			{ //Initialized in sub views for adding - need to use the default values in the DB
				changes = !DataUnchanged(fieldWorkOrderObject, fieldWorkOrderObject.Original);
			}
			return changes;
		}

		/// <summary>
		/// Compares the header first, then the blend, fertilizer, seed rate, field work, harvest
		/// and product lists in that order, and stops at the first difference. The priority row,
		/// field, crop planting and varieties are not part of this comparison.
		/// </summary>
		public static bool DataUnchanged(FieldWorkOrderObject fieldWorkOrderObject, FieldWorkOrderObject origFieldWorkOrderObject)
		{
			FieldWorkOrderDB fieldWorkOrderDB = fieldWorkOrderObject.fieldWorkOrder;

			// header
			if (!FieldWorkOrderDB_Manager.DataIsTheSameAs(origFieldWorkOrderObject.fieldWorkOrder, fieldWorkOrderDB))
			{
				return false;
			}
			// details
			if (!DetailsComparer.DetailsUnchanged(origFieldWorkOrderObject.fieldWorkOrderBlendList, fieldWorkOrderObject.fieldWorkOrderBlendList, new FieldWorkOrderBlendDB_Comparer()))
			{
				return false;
			}
			if (!DetailsComparer.DetailsUnchanged(origFieldWorkOrderObject.fieldWorkOrderFertilizerList, fieldWorkOrderObject.fieldWorkOrderFertilizerList, new FieldWorkOrderFertilizerDB_Comparer()))
			{
				return false;
			}
			if (!DetailsComparer.DetailsUnchanged(origFieldWorkOrderObject.fieldWorkOrderSeedRateList, fieldWorkOrderObject.fieldWorkOrderSeedRateList, new FieldWorkOrderSeedRateDB_Comparer()))
			{
				return false;
			}
			if (!DetailsComparer.DetailsUnchanged(origFieldWorkOrderObject.fieldWorkOrderFieldWorkList, fieldWorkOrderObject.fieldWorkOrderFieldWorkList, new FieldWorkOrderFieldWorkDB_Comparer()))
			{
				return false;
			}
			if (!DetailsComparer.DetailsUnchanged(origFieldWorkOrderObject.fieldWorkOrderHarvestList, fieldWorkOrderObject.fieldWorkOrderHarvestList, new FieldWorkOrderHarvestDB_Comparer()))
			{
				return false;
			}
			if (!DetailsComparer.DetailsUnchanged(origFieldWorkOrderObject.fieldWorkOrderProductList, fieldWorkOrderObject.fieldWorkOrderProductList, new FieldWorkOrderProductDB_Comparer()))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Removes every fertilizer in the list whose ID equals the given row's ID, so a copy of
		/// the row works as well as the same instance. It returns true only if at least one entry
		/// was removed. The matches are copied with ToList first so the list can be changed inside
		/// the loop. The stored row is deleted later, when SaveFertilizers no longer finds its ID.
		/// </summary>
		public static bool RemoveFertilizer(this FieldWorkOrderObject fieldWorkOrderObject, FieldWorkOrderFertilizerDB fieldWorkOrderFertilizerDB)
		{
			bool changes = false;
			List<FieldWorkOrderFertilizerDB> fertilizerList = fieldWorkOrderObject.fieldWorkOrderFertilizerList;
			List<FieldWorkOrderFertilizerDB> fertilizerList_remove = fertilizerList.Where(s => (s.fieldWorkOrderFertilizerID == fieldWorkOrderFertilizerDB.fieldWorkOrderFertilizerID)).ToList();
			if (fertilizerList_remove != null)
			{
				foreach (FieldWorkOrderFertilizerDB removeFieldWorkOrderFertilizerDB in fertilizerList_remove)
				{
					fertilizerList.Remove(removeFieldWorkOrderFertilizerDB);
					changes = true;
				}
			}
			return changes;
		}

		/// <summary>
		/// Same ID-based removal as RemoveFertilizer, applied to the blend list.
		/// </summary>
		public static bool RemoveBlend(this FieldWorkOrderObject fieldWorkOrderObject, FieldWorkOrderBlendDB fieldWorkOrderBlendDB)
		{
			bool changes = false;
			List<FieldWorkOrderBlendDB> blendList = fieldWorkOrderObject.fieldWorkOrderBlendList;
			List<FieldWorkOrderBlendDB> blendList_remove = blendList.Where(s => (s.fieldWorkOrderBlendID == fieldWorkOrderBlendDB.fieldWorkOrderBlendID)).ToList();
			if (blendList_remove != null)
			{
				foreach (FieldWorkOrderBlendDB removeFieldWorkOrderBlendDB in blendList_remove)
				{
					blendList.Remove(removeFieldWorkOrderBlendDB);
					changes = true;
				}
			}
			return changes;
		}

		/// <summary>
		/// Same ID-based removal as RemoveFertilizer, applied to the product list.
		/// </summary>
		public static bool RemoveProduct(this FieldWorkOrderObject fieldWorkOrderObject, FieldWorkOrderProductDB fieldWorkOrderProductDB)
		{
			bool changes = false;
			List<FieldWorkOrderProductDB> productList = fieldWorkOrderObject.fieldWorkOrderProductList;
			List<FieldWorkOrderProductDB> productList_remove = productList.Where(s => (s.fieldWorkOrderProductID == fieldWorkOrderProductDB.fieldWorkOrderProductID)).ToList();
			if (productList_remove != null)
			{
				foreach (FieldWorkOrderProductDB removeFieldWorkOrderProductDB in productList_remove)
				{
					productList.Remove(removeFieldWorkOrderProductDB);
					changes = true;
				}
			}
			return changes;
		}

		/// <summary>
		/// Orders work orders by field name, and orders without a field sort after those with one.
		/// Characters are compared until the first position where the names differ. If both
		/// characters there are digits, the comparison backs up to the start of that digit run and
		/// compares the whole numbers by value. If only one is a digit, that name sorts after.
		/// Otherwise the two characters are compared by character code. Names that match for the
		/// full length of the shorter one compare as equal.
		/// </summary>
		private static int comparisonField(FieldWorkOrderObject sflo1, FieldWorkOrderObject sflo2)
		{
			FieldDB field1 = sflo1.field;
			FieldDB field2 = sflo2.field;

			if (field1 == null && field2 == null)
				return 0;
			if (field1 == null)
				return 1;
			if (field2 == null)
				return -1;

			for (int i = 0; i < field1.fieldName.Length && i < field2.fieldName.Length; i++)
			{
				if (field1.fieldName[i] != field2.fieldName[i])
				{
					// Characters above '/' and below ':' are exactly the digits '0' to '9'. For
					// example, "Field 9" and "Field 10" first differ at index 6, where both
					// characters are digits, so getNum compares 9 with 10 and "Field 9" sorts
					// first.
					if (field1.fieldName[i] < ':' && field1.fieldName[i] > '/' && field2.fieldName[i] < ':' && field2.fieldName[i] > '/')
					{//check if the character is a number
						int start = i;
						// Backing up covers shared leading digits. For example, "A12" and "A13"
						// differ at index 2, the start moves back to index 1, and 12 is compared
						// with 13. Both names share the same characters before the difference, so
						// the same start index works for both.
						while (start > 0 && field1.fieldName[start - 1] < ':' && field1.fieldName[start - 1] > '/')
							start--;
						return getNum(field1.fieldName.Substring(start)).CompareTo(getNum(field2.fieldName.Substring(start)));
					}
					else if (field1.fieldName[i] < ':' && field1.fieldName[i] > '/')
					{ //check if the first is a number
						return 1;
					}
					else if (field2.fieldName[i] < ':' && field2.fieldName[i] > '/')
					{ //check if the second one is a number
						return -1;
					}
					else
					{ //they are both letters, use the default char compare
						return field1.fieldName[i].CompareTo(field2.fieldName[i]);
					}
				}
			}
			return 0;

		}

		/// <summary>
		/// Orders work orders by window start, and orders whose date can't be found sort after
		/// those with one. A date with a year before 1990 counts as unset and is replaced by
		/// getStartDate's result. If getStartDate throws, the exception is swallowed and the
		/// earlier value is kept.
		/// </summary>
		private static int comparisonWindow(FieldWorkOrderObject sflo1, FieldWorkOrderObject sflo2)
		{
			DateTime? date1 = sflo1.fieldWorkOrder.windowStart;
			DateTime? date2 = sflo2.fieldWorkOrder.windowStart;

			//let's repeat the logic of the device dropdown
			if (!date1.HasValue || date1.Value.Year < 1990)
			{
				try
				{
					date1 = getStartDate(sflo1.fieldWorkOrder);
				}
				catch { }
			}

			//let's repeat the logic of the device dropdown
			if (!date2.HasValue || date2.Value.Year < 1990)
			{
				try
				{
					date2 = getStartDate(sflo2.fieldWorkOrder);
				}
				catch { }
			}

			if (!date1.HasValue && !date2.HasValue)
				return 0;
			if (!date1.HasValue)
				return 1;
			if (!date2.HasValue)
				return -1;

			return date1.Value.CompareTo(date2.Value);
		}

		/// <summary>
		/// Reads the run of decimal digits at the start of the input as an int. For example, "10
		/// North" gives 10. Callers always pass text starting with a digit, so the run is never
		/// empty. A run too large for an int makes Convert.ToInt32 throw.
		/// </summary>
		private static int getNum(string input)
		{
			for (int i = 0; i < input.Length; i++)
			{
				if (input[i] > '9' || input[i] < '0')
				{
					return Convert.ToInt32(input.Substring(0, i));
				}
			}
			return Convert.ToInt32(input);
		}

		/// <summary>
		/// Returns windowStart if its year is 1990 or later. Otherwise it takes the first weekday
		/// of a "day-day" window text and returns the first date on or after workOrderDate that
		/// falls on that weekday. For example, with a window of "Mon-Fri" and a workOrderDate on a
		/// Wednesday, the result is the Monday 5 days later. It returns null when the window has no
		/// dash.
		/// </summary>
		public static DateTime? getStartDate(FieldWorkOrderDB workOrder)
		{

			if (workOrder.windowStart.Year >= 1990)
			{
				return workOrder.windowStart;
			}

			DayOfWeek? day1 = getFirstDay(workOrder.window);
			if (!day1.HasValue)
				return null;
			DateTime date1 = workOrder.workOrderDate;

			// getDay always yields a valid weekday, so this loop ends within six steps. A
			// workOrderDate already on that weekday is returned unchanged.
			while (date1.DayOfWeek != day1)
			{
				date1 = date1.AddDays(1);
			}

			return date1;
		}

		/// <summary>
		/// Same steps as getStartDate, using windowEnd and the weekday after the dash. For example,
		/// "Mon-Fri" from a Wednesday gives the Friday 2 days later.
		/// </summary>
		public static DateTime? getEndDate(FieldWorkOrderDB workOrder)
		{
			if (workOrder.windowEnd.Year >= 1990)
			{
				return workOrder.windowEnd;
			}

			DayOfWeek? day2 = getSecondDay(workOrder.window);
			if (!day2.HasValue)
				return null;
			DateTime date2 = workOrder.workOrderDate;

			while (date2.DayOfWeek != day2)
			{
				date2 = date2.AddDays(1);
			}

			return date2;
		}

		/// <summary>
		/// Reads the text before the first dash. The result is null only when the window is null or
		/// has no dash, because getDay always returns a weekday.
		/// </summary>
		private static DayOfWeek? getFirstDay(string window)
		{
			if (window != null && window.Contains("-"))
			{
				int dashIndex = window.IndexOf('-');
				return getDay(window.Substring(0, dashIndex));
			}
			return null;
		}

		/// <summary>
		/// Reads the text after the first dash. The result is null only when the window is null or
		/// has no dash.
		/// </summary>
		private static DayOfWeek? getSecondDay(string window)
		{
			if (window != null && window.Contains("-"))
			{
				int dashIndex = window.IndexOf('-');
				return getDay(window.Substring(dashIndex + 1));
			}
			return null;
		}

		/// <summary>
		/// Matches day abbreviations case-insensitively anywhere in the text, checking Monday
		/// through Saturday in order. Any text with none of these, such as "Sun", an empty string
		/// or an unrecognized word, gives Sunday.
		/// </summary>
		private static DayOfWeek getDay(string dayString)
		{
			if (dayString.ToLower().Contains("mon"))
				return DayOfWeek.Monday;
			if (dayString.ToLower().Contains("tue"))
				return DayOfWeek.Tuesday;
			if (dayString.ToLower().Contains("wed"))
				return DayOfWeek.Wednesday;
			if (dayString.ToLower().Contains("thu"))
				return DayOfWeek.Thursday;
			if (dayString.ToLower().Contains("fri"))
				return DayOfWeek.Friday;
			if (dayString.ToLower().Contains("sat"))
				return DayOfWeek.Saturday;

			//default to Sunday
			return DayOfWeek.Sunday;

		}
	}
}
