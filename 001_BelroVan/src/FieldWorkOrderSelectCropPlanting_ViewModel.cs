/*
 * Lists the farm's crop plantings for one crop year as selectable cells so that a field work order
 * can be tied to a single planting. The constructor takes the farm from the navigation state and
 * calls RefreshData. RefreshData loads planting stubs for CropYear and reads the work order from
 * the args to set the title's job type and the batch flag. It then builds one lazily loaded cell
 * per stub, with alternating backgrounds. Pressing a cell copies the planting's IDs and acreage
 * into the work order and opens the work order screen. The year picker changes CropYear and
 * refreshes on the main thread, and the batch button opens a batch planting screen for the current
 * job type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Globalization;

namespace BelroVan
{
	public class FieldWorkOrderSelectCropPlanting_ViewModel : ViewModel_Base
	{
		#region ---------- Private Member Variables -----------------------------------------------------------------------------------
		/// <summary>
		/// Stays empty until SetFieldWorkOrderType matches a flag, so ScreenTitle reads "Add
		/// Job(s)" (with two spaces) until then.
		/// </summary>
		string FieldWorkOrderType = "";
		List<CropPlantingDB_Stub> cropPlantingList = new List<CropPlantingDB_Stub> ();

		/// <summary>
		/// Starts at the current year on the device clock. Only the crop year picker changes it,
		/// and RefreshData reads it for both the filter label and the planting query.
		/// </summary>
		int CropYear = System.DateTime.Now.Year;
		#endregion

		#region ---------- Properties -------------------------------------------------------------------------------------------------
		FarmDB _FarmDB;
		/// <summary>
		/// Taken from the args during RefreshData. CellPressed writes the chosen planting into it
		/// before handing it to the work order screen.
		/// </summary>
		FieldWorkOrderDB fieldWorkOrderDB;
		#endregion

		public string ScreenTitle {
			get {
				return "Add " + FieldWorkOrderType  + " Job(s)";
			}
		}

		private bool _isBatchJobEnabled = false;
		public bool IsBatchJobEnabled
		{
			get { return _isBatchJobEnabled; }
			set { _isBatchJobEnabled = value; OnPropertyChanged ("IsBatchJobEnabled"); }
		}

		private string filterButtontext;
		public string FilterButtonText
		{
			get { return filterButtontext; }
			set { filterButtontext = value; OnPropertyChanged ("FilterButtonText"); }
		}

		private string _noDataAvailable;
		public string NoDataAvailable
		{
			get { return _noDataAvailable; }
			set { _noDataAvailable = value; OnPropertyChanged ("NoDataAvailable"); }
		}

		#region ---------- Initialization ---------------------------------------------------------------------------------------------
		FieldWorkOrderSelectCropPlanting_ViewModel_Args args = null;

		public FieldWorkOrderSelectCropPlanting_ViewModel (NavigationState navigationState, FieldWorkOrderSelectCropPlanting_ViewModel_Args _args) : base (navigationState)
		{
			this.args = _args;
			this._FarmDB = navigationState.theFarm;
		
			RefreshData ();
		}

		public override void RefreshData ()
		{
			// The year is padded with a single space on each side of the label.
			FilterButtonText = " Crops: " + CropYear.ToString () + " ";
			cropPlantingList = FarmDB_Manager.CropPlantingStubsForCropYear (_FarmDB, Global.navigationState.userDatabase, CropYear);

			// -- Display No Data Available label
			if (cropPlantingList.Count <= 0) {
				NoDataAvailable = "Fields and/or Crops have not been defined for this Farm. To add a Field/Crop, please return to the Home screen, press the 'Farm Management' button and then the 'Field' or 'Crop' buttons as required.";
			} else {
				// Get FieldWorkOrder
				if (args!= null)
				{
					fieldWorkOrderDB = args.fieldWorkOrderDB;
					SetFieldWorkOrderType (fieldWorkOrderDB);
				}

				// Any one of the five work order type flags turns the batch button on. Nothing in
				// this class sets it back to false.
				if (CheckBatchJobEnabled (fieldWorkOrderDB)) {
					IsBatchJobEnabled = true;
				}
				// Flips after each cell, so cells run NORMAL, ALT, NORMAL and so on, starting with
				// NORMAL for the first planting.
				bool useAltBackground = false;
				foreach (CropPlantingDB_Stub cropPlantingDB in cropPlantingList) {

					CRCell_LabelAndTwoValueThreeLine cell = new CRCell_LabelAndTwoValueThreeLine ();

					// The cell holds only the planting ID, and its loader fetches the display
					// values. Reload runs when the cell is built rather than when it is first
					// shown.
					cell.lazyLoader = new CRCell_LazyLoader_CropPlantingListCell (cropPlantingDB.cropPlantingID);
					cell.lazyLoader.Reload ();
					cell.WrapValue2 = true;
					cell.ShowAccessory = true;
					cell.BGColor = useAltBackground == true ? CRCell_Color.ALT : CRCell_Color.NORMAL;

					// The stub is kept as the tag so that CellPressed can recover which planting
					// was tapped.
					cell.Tag = cropPlantingDB;

					_cells.Add (cell);
					useAltBackground = !useAltBackground;
				}
			}
		}

		/// <summary>
		/// Returns true when any of the fertilizer, harvest, seed, spray or field work flags is
		/// set. A work order with none of them leaves batch jobs off.
		/// </summary>
		private bool CheckBatchJobEnabled (FieldWorkOrderDB fieldWorkOrderDB)
		{
			bool enabled = false;
			if (fieldWorkOrderDB.isFertilizerWorkOrder 
				 || fieldWorkOrderDB.isHarvestWorkOrder 
				 || fieldWorkOrderDB.isSeedWorkOrder
				 || fieldWorkOrderDB.isSprayWorkOrder
				 || fieldWorkOrderDB.isFieldWorkWorkOrder)
			{
				enabled = true;
			}
			return enabled;

		}

		/// <summary>
		/// Checks the flags in the order seed, fertilizer, harvest, spray, field work and keeps the
		/// first match, so a work order flagged both seed and spray is titled Seed. With no flag
		/// set, the previous type is kept.
		/// </summary>
		private void SetFieldWorkOrderType (FieldWorkOrderDB fieldWorkOrderDB)
		{
			if (fieldWorkOrderDB.isSeedWorkOrder == true)
			{
				FieldWorkOrderType = "Seed";
			}
			else if (fieldWorkOrderDB.isFertilizerWorkOrder == true)
			{
				FieldWorkOrderType = "Fertilizer";
			}
			else if (fieldWorkOrderDB.isHarvestWorkOrder == true)
			{
				FieldWorkOrderType = "Harvest";
			}
			else if (fieldWorkOrderDB.isSprayWorkOrder == true)
			{
				FieldWorkOrderType = "Spray";
			}
			else if (fieldWorkOrderDB.isFieldWorkWorkOrder == true)
			{
				FieldWorkOrderType = "FieldWork";
			}
		}

		#endregion

		#region ---------- Button & Command Routines ----------------------------------------------------------------------------------
		/// <summary>
		/// CommandHandlerIsRunning makes a second tap return at once while the awaited navigation
		/// is still pending. The flag is cleared only after that call completes.
		/// </summary>
		public ICommand AddBatchJobsButton_onButtonPressed {
			get {
				return new Command (async () => {

					if (CommandHandlerIsRunning) { return; }
					CommandHandlerIsRunning = true;

					// Passes the type word set by SetFieldWorkOrderType, which stays empty when no
					// flag matched.
					await navigationState.navigationCoordinator.DisplayBatchSelectCropPlantingsScreen(FieldWorkOrderType);

					CommandHandlerIsRunning = false;
				});
			}
		}

		/// <summary>
		/// Ignores tags that are not planting stubs. It loads the full planting by ID so that the
		/// field ID and acres come from the stored record, then opens the work order screen with
		/// the updated work order.
		/// </summary>
		public ICommand CellPressed {
			get {
				return new Command<object> ((Object Tag) => {

					if (Tag is CropPlantingDB_Stub) {
						CropPlantingDB selectedCrop = CropPlantingDB_Manager.getCropPlanting((Tag as CropPlantingDB_Stub).cropPlantingID);
						
						fieldWorkOrderDB.cropPlantingID = selectedCrop.cropPlantingID;
						fieldWorkOrderDB.fieldID = selectedCrop.fieldID;
						fieldWorkOrderDB.acres = selectedCrop.acres;

						navigationState.navigationCoordinator.DisplayFieldWorkOrderScreen(fieldWorkOrderDB, true, true);
					}

				});
			}
		}

		/// <summary>
		/// Crop years are turned into invariant-culture strings so the picker's returned text
		/// parses back with the same culture.
		/// </summary>
		public ICommand CropYearButtonPressed {
			get {
				return new Command (() => {
					List<int> cropYearList;
					List<string> cropYearListStr = new List<string>();

					// -- Get Crop Years for Farm
					cropYearList = FarmDB_Manager.CropYears (_FarmDB, Global.navigationState.userDatabase);
					foreach (int year in cropYearList) {
						cropYearListStr.Add (year.ToString (CultureInfo.InvariantCulture));
					}

					// -- Show PickerScreen
					navigationState.navigationCoordinator.DisplayPickerScreen (cropYearListStr, "Crop Year", false, (Key, Value) => {

						// Starts from the current year. If parsing fails, CropYear is unchanged
						// and no refresh is queued.
						int selectedYear = CropYear;
						if (int.TryParse (Value, NumberStyles.Any, CultureInfo.InvariantCulture, out selectedYear)) {
							CropYear = selectedYear;

							// Force a refresh because this is not the viewmodel of the current screen
							MainThread.BeginInvokeOnMainThread (() => {
								RefreshData ();
							});
						}
					});
				});
			}
		}
		#endregion
	}
}
