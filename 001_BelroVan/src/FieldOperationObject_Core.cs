/*
 * Holds one field operation together with its work order, crop planting, varieties and seven
 * detail lists, and moves that bundle between the database and the editing code.
 * LoadFromFieldOperationDB fills it through the *_Manager lookups and keeps a deep snapshot in
 * Original via Clone. ChangesExist compares the live bundle with that snapshot through
 * DataUnchanged. Save writes the operation row when it is new or differs from the stored copy,
 * then reconciles each detail list with what is stored. The Remove* helpers change only the
 * in-memory lists, so their effect reaches the database on the next Save.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelroVan
{
	/// <summary>
	/// Editable aggregate for one field operation: the operation row, its work order and crop
	/// planting, the planting's varieties, and seven detail lists (blends, fertilizers, field work,
	/// harvests, products, seed rates, yields). Only the operation row and the seven lists take
	/// part in cloning, change detection and saving. The work order's isHarvestWorkOrder flag
	/// decides whether yields are padded and saved.
	/// </summary>
	public class FieldOperationObject
	{
		public FieldOperationDB fieldOperation;
		public FieldWorkOrderDB fieldWorkOrder;
		public FieldDB field;
		public CropPlantingDB cropPlanting;

		/// <summary>
		/// Varieties of the crop planting reached through the work order; on harvest work orders
		/// each one gets a yield entry in cropPlantingYields.
		/// </summary>
		public List<CropPlantingVarietyDB> cropPlantingVarietyList;

		public List<FieldOperationBlendDB>			fieldOperationBlendList;
		public List<FieldOperationFertilizerDB>		fieldOperationFertilizerList;
		public List<FieldOperationFieldWorkDB>		fieldOperationFieldWorkList;
		public List<FieldOperationHarvestDB>		fieldOperationHarvestList;
		public List<FieldOperationProductDB>		fieldOperationProductList;
		public List<FieldOperationSeedRateDB>		fieldOperationSeedRateList;
		/// <summary>
		/// One entry per variety that has a stored yield, plus, on harvest work orders, a blank
		/// entry for each variety that lacks one. Saved only for harvest work orders.
		/// </summary>
		public List<CropPlantingYieldDB>			cropPlantingYields;
		/// <summary>
		/// Deep snapshot taken by LoadFromFieldOperationDB for ChangesExist; stays null on objects
		/// built directly with the constructor, which therefore never report changes.
		/// </summary>
		public FieldOperationObject Original;

		/// <summary>
		/// Every member starts non-null so Clone, DataUnchanged and the Save helpers can read the
		/// operation row and iterate the lists without null checks. A freshly constructed object is
		/// also the blank baseline that new operations are compared against.
		/// </summary>
		public FieldOperationObject()
		{
			fieldOperation = new FieldOperationDB ();
			fieldWorkOrder = new FieldWorkOrderDB ();
			field = new FieldDB ();
			cropPlanting = new CropPlantingDB ();
			cropPlantingVarietyList = new List<CropPlantingVarietyDB> ();

			fieldOperationBlendList = new List<FieldOperationBlendDB>	();
			fieldOperationFertilizerList = new List<FieldOperationFertilizerDB>	();
			fieldOperationFieldWorkList = new List<FieldOperationFieldWorkDB>	();
			fieldOperationHarvestList = new List<FieldOperationHarvestDB>		();
			fieldOperationProductList = new List<FieldOperationProductDB>	();
			fieldOperationSeedRateList = new List<FieldOperationSeedRateDB>	();
			cropPlantingYields = new List<CropPlantingYieldDB> ();
		}
	}
	public static class FieldOperationObject_Manager
	{
		/// <summary>
		/// Builds the aggregate for an operation row: the work order and crop planting are looked
		/// up from the row, the detail lists are read through the manager, and yields are gathered
		/// per variety. isAdd chooses the snapshot: for a new operation Original is the empty
		/// object, so any entered data counts as a change; for an existing one Original copies the
		/// loaded state, so only later edits count.
		/// </summary>
		public static FieldOperationObject LoadFromFieldOperationDB(FieldOperationDB fieldOperationDB, bool isAdd)
		{
			FieldOperationObject fo = new FieldOperationObject ();

			if (isAdd) {
				// Cloned before anything is filled in, so the snapshot holds only the
				// constructor's defaults.
				fo.Original = Clone (fo);
			}

			// The crop planting is reached through the operation's work order; the same lookup
			// chain is repeated below for the variety list and for the yield loop.
			fo.cropPlanting = FieldWorkOrderDB_Manager.CropPlantingDB (FieldOperationDB_Manager.FieldWorkOrder (fieldOperationDB));

			fo.fieldOperation = fieldOperationDB;
			fo.fieldWorkOrder = FieldOperationDB_Manager.FieldWorkOrder (fieldOperationDB);
			fo.cropPlantingVarietyList = CropPlantingDB_Manager.CropPlantingVarieties (FieldWorkOrderDB_Manager.CropPlantingDB (fo.fieldWorkOrder));
			fo.fieldOperationFieldWorkList = FieldOperationDB_Manager.FieldWork (fieldOperationDB);
			fo.fieldOperationHarvestList = FieldOperationDB_Manager.Harvests (fieldOperationDB);
			fo.fieldOperationBlendList = FieldOperationDB_Manager.Blends (fieldOperationDB);
			fo.fieldOperationFertilizerList = FieldOperationDB_Manager.Fertilizers (fieldOperationDB);
			fo.fieldOperationProductList = FieldOperationDB_Manager.Products (fieldOperationDB);
			fo.fieldOperationSeedRateList = FieldOperationDB_Manager.SeedRates (fieldOperationDB);
			fo.cropPlantingYields = new List<CropPlantingYieldDB>();
			// Varieties whose yield lookup returns null are skipped here, so this list can be
			// shorter than the variety list.
			foreach (CropPlantingVarietyDB cpvDB in 
				CropPlantingDB_Manager.CropPlantingVarieties (FieldWorkOrderDB_Manager.CropPlantingDB (fo.fieldWorkOrder))) {
				CropPlantingYieldDB cpyDB = CropPlantingVarietyDB_Manager.CropPlantingYield (cpvDB);
				if (cpyDB != null) {
					fo.cropPlantingYields.Add (cpyDB);
				}
			}
			// Harvest work orders need an editable yield for every variety. Example: varieties V1,
			// V2, V3 with a stored yield only for V2 leave V1 and V3 with new blank yields
			// carrying the planting ID and their variety ID, while cropPlantingYieldID keeps its
			// default.
			if (fo.fieldWorkOrder.isHarvestWorkOrder) {
				foreach (CropPlantingVarietyDB cropPlantingVarietyDB in fo.cropPlantingVarietyList) {
					// if the current cpvdb's id doesnt have a corresponding cropPlantingYield then add it as a blank one
					if (!fo.cropPlantingYields.Any (t => t.cropPlantingVarietyID == cropPlantingVarietyDB.cropPlantingVarietyID)) {
						CropPlantingYieldDB cpyDb = new CropPlantingYieldDB ();
						cpyDb.cropPlantingID = fo.cropPlanting.cropPlantingID;
						cpyDb.cropPlantingVarietyID = cropPlantingVarietyDB.cropPlantingVarietyID;
						fo.cropPlantingYields.Add (cpyDb);
					}
				}
			}
			// Taken last so the snapshot already contains the padded yield list; otherwise the
			// blank yields added above would count as changes at once.
			if (!isAdd) {
				fo.Original = Clone (fo);
			}
			return fo;
		}

		/// <summary>
		/// Deep-copies the operation row fields and every entry of the seven detail lists into
		/// fresh objects, so later edits to the source cannot alter the copy. Work order, field,
		/// crop planting and variety list stay at constructor defaults because DataUnchanged never
		/// compares them. A property added to any copied row type must be copied here too, or the
		/// snapshot keeps its default value.
		/// </summary>
		public static FieldOperationObject Clone(this FieldOperationObject source)
		{
			FieldOperationObject fo = new FieldOperationObject ();
			fo.fieldOperation.acres = source.fieldOperation.acres;
			fo.fieldOperation.cropPlantingID = source.fieldOperation.cropPlantingID;
			fo.fieldOperation.dateChanged = source.fieldOperation.dateChanged;
			fo.fieldOperation.endTimeStamp = source.fieldOperation.endTimeStamp;
			fo.fieldOperation.farmContactID = source.fieldOperation.farmContactID;
			fo.fieldOperation.fieldID = source.fieldOperation.fieldID;
			fo.fieldOperation.fieldOperationID = source.fieldOperation.fieldOperationID;
			fo.fieldOperation.fieldRegionID = source.fieldOperation.fieldRegionID;
			fo.fieldOperation.fieldWorkOrderID = source.fieldOperation.fieldWorkOrderID;
			fo.fieldOperation.notes = source.fieldOperation.notes;
			fo.fieldOperation.previousDateChanged = source.fieldOperation.previousDateChanged;
			fo.fieldOperation.startTimeStamp = source.fieldOperation.startTimeStamp;

			// Each entry is rebuilt field by field, IDs included, and added in the source list's
			// order.
			foreach (FieldOperationBlendDB fieldOperationBlendDB in source.fieldOperationBlendList) {
				FieldOperationBlendDB newFieldOperationBlendDB = new FieldOperationBlendDB ();
				newFieldOperationBlendDB.blendID = fieldOperationBlendDB.blendID;
				newFieldOperationBlendDB.dateChanged = fieldOperationBlendDB.dateChanged;
				newFieldOperationBlendDB.fieldOperationBlendID = fieldOperationBlendDB.fieldOperationBlendID;
				newFieldOperationBlendDB.fieldWorkOrderBlendID = fieldOperationBlendDB.fieldWorkOrderBlendID;
				newFieldOperationBlendDB.fieldOperationID = fieldOperationBlendDB.fieldOperationID;
				newFieldOperationBlendDB.previousDateChanged = fieldOperationBlendDB.previousDateChanged;
				newFieldOperationBlendDB.rate = fieldOperationBlendDB.rate;
				newFieldOperationBlendDB.rateUnit = fieldOperationBlendDB.rateUnit;
				newFieldOperationBlendDB.sortOrder = fieldOperationBlendDB.sortOrder;
				fo.fieldOperationBlendList.Add (newFieldOperationBlendDB);
			}
			foreach (FieldOperationFertilizerDB fieldOperationFertilizerDB in source.fieldOperationFertilizerList) {
				FieldOperationFertilizerDB newFieldOperationFertilizerDB = new FieldOperationFertilizerDB ();
				newFieldOperationFertilizerDB.dateChanged = fieldOperationFertilizerDB.dateChanged;
				newFieldOperationFertilizerDB.fertilizerID = fieldOperationFertilizerDB.fertilizerID;
				newFieldOperationFertilizerDB.fieldWorkOrderFertilizerID = fieldOperationFertilizerDB.fieldWorkOrderFertilizerID;
				newFieldOperationFertilizerDB.fieldOperationFertilizerID = fieldOperationFertilizerDB.fieldOperationFertilizerID;
				newFieldOperationFertilizerDB.fieldOperationID = fieldOperationFertilizerDB.fieldOperationID;
				newFieldOperationFertilizerDB.previousDateChanged = fieldOperationFertilizerDB.previousDateChanged;
				newFieldOperationFertilizerDB.rate = fieldOperationFertilizerDB.rate;
				newFieldOperationFertilizerDB.rateUnit = fieldOperationFertilizerDB.rateUnit;
				newFieldOperationFertilizerDB.sortOrder = fieldOperationFertilizerDB.sortOrder;
				fo.fieldOperationFertilizerList.Add (newFieldOperationFertilizerDB);
			}

			foreach (FieldOperationFieldWorkDB fieldOperationFieldWorkDB in source.fieldOperationFieldWorkList) {
				FieldOperationFieldWorkDB newFieldOperationFieldWorkDB = new FieldOperationFieldWorkDB ();
				newFieldOperationFieldWorkDB.dateChanged = fieldOperationFieldWorkDB.dateChanged;
				newFieldOperationFieldWorkDB.fieldOperationFieldWorkID = fieldOperationFieldWorkDB.fieldOperationFieldWorkID;
				newFieldOperationFieldWorkDB.fieldWorkOrderFieldWorkID = fieldOperationFieldWorkDB.fieldWorkOrderFieldWorkID;
				newFieldOperationFieldWorkDB.fieldOperationID = fieldOperationFieldWorkDB.fieldOperationID;
				newFieldOperationFieldWorkDB.fieldWorkType = fieldOperationFieldWorkDB.fieldWorkType;
				newFieldOperationFieldWorkDB.notes = fieldOperationFieldWorkDB.notes;
				newFieldOperationFieldWorkDB.previousDateChanged = fieldOperationFieldWorkDB.previousDateChanged;
				fo.fieldOperationFieldWorkList.Add (newFieldOperationFieldWorkDB);
			}

			foreach (FieldOperationHarvestDB fieldOperationHarvestDB in source.fieldOperationHarvestList) {
				FieldOperationHarvestDB newFieldOperationHarvestDB = new FieldOperationHarvestDB ();
				newFieldOperationHarvestDB.dateChanged = fieldOperationHarvestDB.dateChanged;
				newFieldOperationHarvestDB.fieldOperationHarvestID = fieldOperationHarvestDB.fieldOperationHarvestID;
				newFieldOperationHarvestDB.fieldWorkOrderHarvestID = fieldOperationHarvestDB.fieldWorkOrderHarvestID;
				newFieldOperationHarvestDB.fieldOperationID = fieldOperationHarvestDB.fieldOperationID;
				newFieldOperationHarvestDB.harvestOperationType = fieldOperationHarvestDB.harvestOperationType;
				newFieldOperationHarvestDB.notes = fieldOperationHarvestDB.notes;
				newFieldOperationHarvestDB.previousDateChanged = fieldOperationHarvestDB.previousDateChanged;
				fo.fieldOperationHarvestList.Add (newFieldOperationHarvestDB);
			}

			foreach (FieldOperationProductDB fieldOperationProductDB in source.fieldOperationProductList) {
				FieldOperationProductDB newFieldOperationProductDB = new FieldOperationProductDB ();
				newFieldOperationProductDB.dateChanged = fieldOperationProductDB.dateChanged;
				newFieldOperationProductDB.fieldOperationID = fieldOperationProductDB.fieldOperationID;
				newFieldOperationProductDB.fieldOperationProductID = fieldOperationProductDB.fieldOperationProductID;
				newFieldOperationProductDB.fieldWorkOrderProductID = fieldOperationProductDB.fieldWorkOrderProductID;
				newFieldOperationProductDB.herbicide = fieldOperationProductDB.herbicide;
				newFieldOperationProductDB.herbicideGroup = fieldOperationProductDB.herbicideGroup;
				newFieldOperationProductDB.herbicideID = fieldOperationProductDB.herbicideID;
				newFieldOperationProductDB.hoursRainfast = fieldOperationProductDB.hoursRainfast;
				newFieldOperationProductDB.notes = fieldOperationProductDB.notes;
				newFieldOperationProductDB.previousDateChanged = fieldOperationProductDB.previousDateChanged;
				newFieldOperationProductDB.rate = fieldOperationProductDB.rate;
				newFieldOperationProductDB.rateType = fieldOperationProductDB.rateType;
				newFieldOperationProductDB.totalQuantityOfProduct = fieldOperationProductDB.totalQuantityOfProduct;
				newFieldOperationProductDB.totalQuantityUnit = fieldOperationProductDB.totalQuantityUnit;
				fo.fieldOperationProductList.Add (newFieldOperationProductDB);
			}

			foreach (FieldOperationSeedRateDB fieldOperationSeedRateDB in source.fieldOperationSeedRateList) {
				FieldOperationSeedRateDB newFieldOperationSeedRateDB = new FieldOperationSeedRateDB ();
				newFieldOperationSeedRateDB.cropPlantingVarietyID = fieldOperationSeedRateDB.cropPlantingVarietyID;
				newFieldOperationSeedRateDB.cropVarietyID = fieldOperationSeedRateDB.cropVarietyID;
				newFieldOperationSeedRateDB.cropVarietyName = fieldOperationSeedRateDB.cropVarietyName;
				newFieldOperationSeedRateDB.dateChanged = fieldOperationSeedRateDB.dateChanged;
				newFieldOperationSeedRateDB.fieldOperationID = fieldOperationSeedRateDB.fieldOperationID;
				newFieldOperationSeedRateDB.fieldWorkOrderSeedRateID = fieldOperationSeedRateDB.fieldWorkOrderSeedRateID;
				newFieldOperationSeedRateDB.fieldOperationSeedRateID = fieldOperationSeedRateDB.fieldOperationSeedRateID;
				newFieldOperationSeedRateDB.previousDateChanged = fieldOperationSeedRateDB.previousDateChanged;
				newFieldOperationSeedRateDB.rate = fieldOperationSeedRateDB.rate;
				newFieldOperationSeedRateDB.rateUnit = fieldOperationSeedRateDB.rateUnit;
				fo.fieldOperationSeedRateList.Add (newFieldOperationSeedRateDB);
			}
			// Includes any blank yields padded in by the loader, since the non-add snapshot is
			// taken after they are added.
			foreach (CropPlantingYieldDB cropPlantingYield in source.cropPlantingYields) {
				CropPlantingYieldDB newCropPlantingYield = new CropPlantingYieldDB ();
				newCropPlantingYield.bushelWeight = cropPlantingYield.bushelWeight;
				newCropPlantingYield.bushelWeightUnit = cropPlantingYield.bushelWeightUnit;
				newCropPlantingYield.cropPlantingID = cropPlantingYield.cropPlantingID;
				newCropPlantingYield.cropPlantingVarietyID = cropPlantingYield.cropPlantingVarietyID;
				newCropPlantingYield.cropPlantingYieldID = cropPlantingYield.cropPlantingYieldID;
				newCropPlantingYield.dateChanged = cropPlantingYield.dateChanged;
				newCropPlantingYield.dockage = cropPlantingYield.dockage;
				newCropPlantingYield.percentFusarium = cropPlantingYield.percentFusarium;
				newCropPlantingYield.percentGreen = cropPlantingYield.percentGreen;
				newCropPlantingYield.previousDateChanged = cropPlantingYield.previousDateChanged;
				newCropPlantingYield.protein = cropPlantingYield.protein;
				newCropPlantingYield.totalQuantity = cropPlantingYield.totalQuantity;
				newCropPlantingYield.totalQuantityUnit = cropPlantingYield.totalQuantityUnit;
				newCropPlantingYield.yield = cropPlantingYield.yield;
				newCropPlantingYield.yieldUnit = cropPlantingYield.yieldUnit;
				fo.cropPlantingYields.Add (newCropPlantingYield);
			}
			return fo;
		}

		/// <summary>
		/// Deletes the operation row, then each seed rate, fertilizer, blend, product and field
		/// work row that the manager returns for this operation. An operation whose
		/// fieldOperationID is null is skipped; the method returns true in every case.
		/// </summary>
		public static bool Delete(this FieldOperationObject fieldOperationObj)
		{
			if (fieldOperationObj.fieldOperation.fieldOperationID != null)
			{
				FieldOperationDB_Manager.Delete (fieldOperationObj.fieldOperation);
				foreach(FieldOperationSeedRateDB seedrateDB in FieldOperationDB_Manager.SeedRates(fieldOperationObj.fieldOperation))
				{
					FieldOperationSeedRateDB_Manager.Delete (seedrateDB);
				}
				foreach (FieldOperationFertilizerDB fertilizerDB in FieldOperationDB_Manager.Fertilizers(fieldOperationObj.fieldOperation))
				{
					FieldOperationFertilizerDB_Manager.Delete (fertilizerDB);
				}
				foreach(FieldOperationBlendDB blendDB in FieldOperationDB_Manager.Blends(fieldOperationObj.fieldOperation))
				{
					FieldOperationBlendDB_Manager.Delete (blendDB);
				}
				foreach(FieldOperationProductDB productDB in FieldOperationDB_Manager.Products(fieldOperationObj.fieldOperation))
				{
					FieldOperationProductDB_Manager.Delete (productDB);
				}
				foreach (FieldOperationFieldWorkDB fieldWorkDB in FieldOperationDB_Manager.FieldWork(fieldOperationObj.fieldOperation))
				{
					FieldOperationFieldWorkDB_Manager.Delete (fieldWorkDB);
				}
			}

			return true;
		}

		/// <summary>
		/// Persists the aggregate. The operation row is inserted when no stored row has its ID,
		/// rewritten when the stored copy differs, and left alone otherwise; the detail lists are
		/// reconciled afterwards either way. Returns true only when the operation row was written,
		/// so a save that changed only detail rows returns false; any exception is printed to the
		/// console and returns false.
		/// </summary>
		public static bool Save(this FieldOperationObject fieldOperationObject)
		{
			bool result = false;

			// commit changes to sqlite db
			try
			{
				DatabaseWrapper dbcon;
				dbcon = Global.navigationState.userDatabase.getCon ();
				FieldOperationDB fieldOperationDB = fieldOperationObject.fieldOperation;
				FieldOperationDB savedFieldOperationDB = null;
				// pull copy of data from DB for this FieldOperationDB.  (this gets all the non-dependant data from the db)
				List<FieldOperationDB> list = dbcon.Query<FieldOperationDB>("select * from FieldOperationDB where fieldOperationID=?", fieldOperationDB.fieldOperationID);
				if (list != null && list.Count > 0) {
					savedFieldOperationDB = list [0];
				}
				if (savedFieldOperationDB != null) {
					// An unchanged stored row is not rewritten and leaves result false.
					if (!FieldOperationDB_Manager.DataIsTheSameAs (fieldOperationDB, savedFieldOperationDB)) {
						FieldOperationDB_Manager.Save (fieldOperationDB);
						result = true;
					}
				} else {
					// New rows are stamped with the farm contact of the current navigation state
					// before their first save.
					fieldOperationDB.farmContactID = Global.navigationState.theFarmContact.farmContactID;
					FieldOperationDB_Manager.Save (fieldOperationDB);
					result = true;
				}
				// These run after the operation row is saved and read fieldOperationID from it at
				// that point to stamp each child row.
				SaveBlends(fieldOperationObject);
				SaveFertilizers (fieldOperationObject);
				SaveHarvests (fieldOperationObject);
				SaveFieldWork (fieldOperationObject);
				SaveProducts (fieldOperationObject);
				SaveSeedRates (fieldOperationObject);
				// Yields are saved only on harvest work orders, matching the blank yields that
				// LoadFromFieldOperationDB adds only there.
				if (fieldOperationObject.fieldWorkOrder.isHarvestWorkOrder) {
					SaveCropPlantingYields (fieldOperationObject);
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("FieldOperationObject_Manager.Save: EXCEPTION " + ex);
				return false;
			}

			return result;
		}
		/// <summary>
		/// Reconciles stored seed rates with the in-memory list by ID: stored rows whose ID is
		/// absent from the list are deleted, then every list entry is stamped with the operation's
		/// ID and saved. Example: stored IDs {A, B} and list IDs {B, C} delete A and save B and C.
		/// The other Save helpers below follow the same two steps for their own row type.
		/// </summary>
		private static void SaveSeedRates(this FieldOperationObject fieldOperationObject)
		{
			List<FieldOperationSeedRateDB> lstOld = FieldOperationDB_Manager.SeedRates (fieldOperationObject.fieldOperation);
			List<FieldOperationSeedRateDB> lstNew = fieldOperationObject.fieldOperationSeedRateList;
			foreach (FieldOperationSeedRateDB seedrate_old in lstOld)
			{
				if (!lstNew.Any( seedrate => seedrate.fieldOperationSeedRateID == seedrate_old.fieldOperationSeedRateID))
				{
					// seedrate removed
					FieldOperationSeedRateDB_Manager.Delete (seedrate_old);
				}
			}
			foreach (FieldOperationSeedRateDB seedrateDB in lstNew) {
				// Each entry is linked to this operation before saving, including entries added
				// since load.
				seedrateDB.fieldOperationID = fieldOperationObject.fieldOperation.fieldOperationID;
				FieldOperationSeedRateDB_Manager.Save (seedrateDB);
			}
		}
		/// <summary>
		/// Same delete-missing-then-save-all reconciliation as SaveSeedRates, keyed on
		/// fieldOperationFertilizerID.
		/// </summary>
		private static void SaveFertilizers(this FieldOperationObject fieldOperationObject)
		{
			List<FieldOperationFertilizerDB> lstOld = FieldOperationDB_Manager.Fertilizers (fieldOperationObject.fieldOperation);
			List<FieldOperationFertilizerDB> lstNew = fieldOperationObject.fieldOperationFertilizerList;
			foreach (FieldOperationFertilizerDB fertilizer_old in lstOld)
			{
				if (!lstNew.Any( fertilizer => fertilizer.fieldOperationFertilizerID == fertilizer_old.fieldOperationFertilizerID))
				{
					// fertilizer removed
					FieldOperationFertilizerDB_Manager.Delete (fertilizer_old);
				}
			}
			foreach (FieldOperationFertilizerDB fertilizerDB in lstNew) {
				fertilizerDB.fieldOperationID = fieldOperationObject.fieldOperation.fieldOperationID;
				FieldOperationFertilizerDB_Manager.Save (fertilizerDB);
			}
		}
		/// <summary>
		/// Same reconciliation as SaveSeedRates, keyed on fieldOperationBlendID.
		/// </summary>
		private static void SaveBlends(this FieldOperationObject fieldOperationObject)
		{
			List<FieldOperationBlendDB> lstOld = FieldOperationDB_Manager.Blends (fieldOperationObject.fieldOperation);
			List<FieldOperationBlendDB> lstNew = fieldOperationObject.fieldOperationBlendList;
			foreach (FieldOperationBlendDB blend_old in lstOld)
			{
				if (!lstNew.Any( blend => blend.fieldOperationBlendID == blend_old.fieldOperationBlendID))
				{
					// blend removed
					FieldOperationBlendDB_Manager.Delete (blend_old);
				}
			}
			foreach (FieldOperationBlendDB blendDB in lstNew) {
				blendDB.fieldOperationID = fieldOperationObject.fieldOperation.fieldOperationID;
				FieldOperationBlendDB_Manager.Save (blendDB);
			}
		}
		/// <summary>
		/// Same reconciliation as SaveSeedRates, keyed on fieldOperationFieldWorkID.
		/// </summary>
		private static void SaveFieldWork(this FieldOperationObject fieldOperationObject)
		{
			List<FieldOperationFieldWorkDB> lstOld = FieldOperationDB_Manager.FieldWork (fieldOperationObject.fieldOperation);
			List<FieldOperationFieldWorkDB> lstNew = fieldOperationObject.fieldOperationFieldWorkList;
			foreach (FieldOperationFieldWorkDB fieldwork_old in lstOld)
			{
				if (!lstNew.Any( fieldwork => fieldwork.fieldOperationFieldWorkID == fieldwork_old.fieldOperationFieldWorkID))
				{
					// field work removed
					FieldOperationFieldWorkDB_Manager.Delete (fieldwork_old);
				}
			}
			foreach (FieldOperationFieldWorkDB fieldWorkDB in lstNew) {
				fieldWorkDB.fieldOperationID = fieldOperationObject.fieldOperation.fieldOperationID;
				FieldOperationFieldWorkDB_Manager.Save (fieldWorkDB);
			}
		}
		/// <summary>
		/// Same reconciliation as SaveSeedRates, keyed on fieldOperationHarvestID.
		/// </summary>
		private static void SaveHarvests(this FieldOperationObject fieldOperationObject)
		{
			List<FieldOperationHarvestDB> lstOld = FieldOperationDB_Manager.Harvests (fieldOperationObject.fieldOperation);
			List<FieldOperationHarvestDB> lstNew = fieldOperationObject.fieldOperationHarvestList;
			foreach (FieldOperationHarvestDB harvest_old in lstOld)
			{
				if (!lstNew.Any( fieldwork => fieldwork.fieldOperationHarvestID == harvest_old.fieldOperationHarvestID))
				{
					// harvest removed
					FieldOperationHarvestDB_Manager.Delete (harvest_old);
				}
			}
			foreach (FieldOperationHarvestDB harvestDB in lstNew) {
				harvestDB.fieldOperationID = fieldOperationObject.fieldOperation.fieldOperationID;
				FieldOperationHarvestDB_Manager.Save (harvestDB);
			}
		}
		/// <summary>
		/// Same reconciliation as SaveSeedRates, keyed on fieldOperationProductID.
		/// </summary>
		private static void SaveProducts(this FieldOperationObject fieldOperationObject)
		{
			List<FieldOperationProductDB> lstOld = FieldOperationDB_Manager.Products (fieldOperationObject.fieldOperation);
			List<FieldOperationProductDB> lstNew = fieldOperationObject.fieldOperationProductList;
			foreach (FieldOperationProductDB product_old in lstOld)
			{
				if (!lstNew.Any( product => product.fieldOperationProductID == product_old.fieldOperationProductID))
				{
					// product removed
					FieldOperationProductDB_Manager.Delete (product_old);
				}
			}
			foreach (FieldOperationProductDB productDB in lstNew) {
				productDB.fieldOperationID = fieldOperationObject.fieldOperation.fieldOperationID;
				FieldOperationProductDB_Manager.Save (productDB);
			}
		}

		/// <summary>
		/// Reconciles stored yields with cropPlantingYields by cropPlantingYieldID. The stored side
		/// is rebuilt from the crop planting's varieties, the same way LoadFromFieldOperationDB
		/// gathers yields, rather than read per operation. Entries are saved without restamping any
		/// parent ID; they keep the planting and variety IDs they carry from load.
		/// </summary>
		private static void SaveCropPlantingYields(this FieldOperationObject fieldOperationObject)
		{
			List<CropPlantingYieldDB> lstOld = new List<CropPlantingYieldDB>();
			foreach (CropPlantingVarietyDB cpvDB in 
				CropPlantingDB_Manager.CropPlantingVarieties (fieldOperationObject.cropPlanting)) {
				CropPlantingYieldDB cpyDB = CropPlantingVarietyDB_Manager.CropPlantingYield (cpvDB);
				if (cpyDB != null) {
					lstOld.Add (cpyDB);
				}
			}
			List<CropPlantingYieldDB> lstNew = fieldOperationObject.cropPlantingYields;
			foreach (CropPlantingYieldDB yield_old in lstOld)
			{
				if (!lstNew.Any( yield => yield.cropPlantingYieldID == yield_old.cropPlantingYieldID))
				{
					CropPlantingYieldDB_Manager.Delete (yield_old);
				}
			}
			foreach (CropPlantingYieldDB yieldDB in lstNew) {
				CropPlantingYieldDB_Manager.Save (yieldDB);
			}
		}

		/// <summary>
		/// True only when a snapshot exists and DataUnchanged finds a difference; with no Original
		/// the answer is false.
		/// </summary>
		public static bool ChangesExist(this FieldOperationObject fieldOperationObject)
		{
			bool result = false;
			if (fieldOperationObject.Original != null) {
				result = !DataUnchanged (fieldOperationObject, fieldOperationObject.Original);
			}
			return result;
		}

		/// <summary>
		/// Compares the operation row first, then each detail list with its type's comparer through
		/// DetailsComparer.DetailsUnchanged, returning false at the first difference and true only
		/// when all eight checks pass. The live object comes first and the snapshot second.
		/// </summary>
		public static bool DataUnchanged(FieldOperationObject fieldOperationObject, FieldOperationObject origFieldOperationObject)
		{
			FieldOperationDB fieldOperationDB = fieldOperationObject.fieldOperation;
			if (!FieldOperationDB_Manager.DataIsTheSameAs (origFieldOperationObject.fieldOperation, fieldOperationDB))
				return false;

			List<FieldOperationBlendDB>	oListA = origFieldOperationObject.fieldOperationBlendList;
			List<FieldOperationBlendDB>	oListB = fieldOperationObject.fieldOperationBlendList;
			IEqualityComparer<FieldOperationBlendDB>	oCompareA = new FieldOperationBlendDB_Comparer();
			if (!DetailsComparer.DetailsUnchanged (oListA, oListB, oCompareA))
				return false;

			List<FieldOperationFertilizerDB>	oListC = origFieldOperationObject.fieldOperationFertilizerList;
			List<FieldOperationFertilizerDB>	oListD = fieldOperationObject.fieldOperationFertilizerList;
			IEqualityComparer<FieldOperationFertilizerDB>	oCompareB = new FieldOperationFertilizerDB_Comparer();
			if (!DetailsComparer.DetailsUnchanged (oListC, oListD, oCompareB))
				return false;

			List<FieldOperationSeedRateDB>	oListE = origFieldOperationObject.fieldOperationSeedRateList;
			List<FieldOperationSeedRateDB>	oListF = fieldOperationObject.fieldOperationSeedRateList;
			IEqualityComparer<FieldOperationSeedRateDB>	oCompareC = new FieldOperationSeedRateDB_Comparer();
			if (!DetailsComparer.DetailsUnchanged (oListE, oListF, oCompareC))
				return false;

			List<FieldOperationFieldWorkDB>	oListG = origFieldOperationObject.fieldOperationFieldWorkList;
			List<FieldOperationFieldWorkDB>	oListH = fieldOperationObject.fieldOperationFieldWorkList;
			IEqualityComparer<FieldOperationFieldWorkDB>	oCompareD = new FieldOperationFieldWorkDB_Comparer();
			if (!DetailsComparer.DetailsUnchanged (oListG, oListH, oCompareD))
				return false;

			List<FieldOperationHarvestDB>	oListI = origFieldOperationObject.fieldOperationHarvestList;
			List<FieldOperationHarvestDB>	oListJ = fieldOperationObject.fieldOperationHarvestList;
			IEqualityComparer<FieldOperationHarvestDB>	oCompareE = new FieldOperationHarvestDB_Comparer();
			if (!DetailsComparer.DetailsUnchanged (oListI, oListJ, oCompareE))
				return false;

			List<FieldOperationProductDB>	oListK = origFieldOperationObject.fieldOperationProductList;
			List<FieldOperationProductDB>	oListL = fieldOperationObject.fieldOperationProductList;
			IEqualityComparer<FieldOperationProductDB>	oCompareF = new FieldOperationProductDB_Comparer();
			if (!DetailsComparer.DetailsUnchanged (oListK, oListL, oCompareF))
				return false;

			List<CropPlantingYieldDB>	oListM = origFieldOperationObject.cropPlantingYields;
			List<CropPlantingYieldDB>	oListN = fieldOperationObject.cropPlantingYields;
			IEqualityComparer<CropPlantingYieldDB>	oCompareG = new CropPlantingYieldDB_Comparer();
			if (!DetailsComparer.DetailsUnchanged (oListM, oListN, oCompareG))
				return false;

			return true;
		}

		/// <summary>
		/// Removes from the in-memory list every entry whose ID equals the given one, so duplicates
		/// all go; the stored row is deleted only when Save later runs SaveFertilizers. Returns
		/// true if at least one entry was removed.
		/// </summary>
		public static bool RemoveFertilizer(this FieldOperationObject fieldOperationObject, FieldOperationFertilizerDB fieldOperationFertilizerDB)
		{
			bool result = false;
			List<FieldOperationFertilizerDB> fertilizerList = fieldOperationObject.fieldOperationFertilizerList;

			// Matches are copied with ToList before removal so the list is not changed while the
			// query is still enumerating it.
			var itemList = fertilizerList.Where(s => s.fieldOperationFertilizerID == fieldOperationFertilizerDB.fieldOperationFertilizerID).ToList();
			if (itemList != null) {
				foreach (FieldOperationFertilizerDB item in itemList) {
					fertilizerList.Remove (item);
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Same in-memory removal by ID as RemoveFertilizer, applied to blends; SaveBlends deletes
		/// the stored row on the next Save.
		/// </summary>
		public static bool RemoveBlend(this FieldOperationObject fieldOperationObject, FieldOperationBlendDB fieldOperationBlendDB)
		{
			bool result = false;
			List<FieldOperationBlendDB> blendList = fieldOperationObject.fieldOperationBlendList;

			var itemList = blendList.Where(s => s.fieldOperationBlendID == fieldOperationBlendDB.fieldOperationBlendID).ToList();
			if (itemList != null) {
				foreach (FieldOperationBlendDB item in itemList) {
					blendList.Remove (item);
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Same in-memory removal by ID as RemoveFertilizer, applied to products; SaveProducts
		/// deletes the stored row on the next Save.
		/// </summary>
		public static bool RemoveProduct(this FieldOperationObject fieldOperationObject, FieldOperationProductDB fieldOperationProductDB)
		{
			bool result = false;
			List<FieldOperationProductDB> productList = fieldOperationObject.fieldOperationProductList;

			var itemList = productList.Where(s => s.fieldOperationProductID == fieldOperationProductDB.fieldOperationProductID).ToList();
			if (itemList != null) {
				foreach (FieldOperationProductDB item in itemList) {
					productList.Remove (item);
					result = true;
				}
			}
			return result;
		}
	}
}
