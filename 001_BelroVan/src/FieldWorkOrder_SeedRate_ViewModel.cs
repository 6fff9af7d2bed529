/*
 * Edits one seed rate of a field work order on a clone and writes it back to the caller's object
 * only when Accept is pressed. The constructor clones the seed rate from the args. RefreshData
 * then pushes crop name, rate and unit through the bound properties, whose setters write into the
 * clone. Choosing a crop stores its ID, and the next RefreshData opens the variety picker for that
 * crop, so the crop and variety pickers run one after the other. The seed lot picker fills rate
 * and unit from the farm's stored seed rate calculations for the clone's variety.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using System.Globalization;

namespace BelroVan
{
	public class FieldWorkOrder_SeedRate_ViewModel : ViewModel_Base
	{
		#region ---------- Private Member Variables -----------------------------------------------------------------------------------

		FieldWorkOrderSeedRateDB _FieldWorkOrderSeedRate;

		FieldWorkOrderSeedRateDB _FieldWorkOrderSeedRateOriginal;

		FieldWorkOrderSeedRateCallback acceptCallback;

		private string cropName;
		public string CropName
		{
			get { return cropName; }
			set { cropName = value; CropTextBox_onTextChanged (value); OnPropertyChanged ("CropName"); }
		}

		private double rate;
		public double Rate
		{
			get { return rate; }
			set { rate = value; RateTextBox_onChanged (value); OnPropertyChanged ("Rate"); }
		}

		private string rateUnit;
		public string RateUnit
		{
			get { return rateUnit; }
			set { rateUnit = value; SeedRateUnit_onTextChanged (value); OnPropertyChanged ("RateUnit"); }
		}

		#endregion

		#region ---------- Instance Variables & Properties ----------------------------------------------------------------------------

		FarmDB _FarmDB;

		FieldWorkOrder_SeedRate_Args args;

		/// <summary>
		/// Crop ID waiting for its variety picker; the empty GUID string means nothing is pending.
		/// The crop picker sets it, and RefreshData resets it after showing the variety picker.
		/// </summary>
		string DisplayCropVarietyScreenNextTimeShown = Guid.Empty.ToString ();

		#endregion

		public string ScreenTitle { get { return "Edit Seed Rate"; } }


		#region ---------- Initialization ---------------------------------------------------------------------------------------------

		/// <summary>
		/// The constructor only prepares the clone and the callback; the bound fields stay empty
		/// until RefreshData runs.
		/// </summary>
		public FieldWorkOrder_SeedRate_ViewModel (NavigationState navigationState, FieldWorkOrder_SeedRate_Args _args) : base (navigationState)
		{
			_FieldWorkOrderSeedRate = null;

			_FieldWorkOrderSeedRateOriginal = null;
			args = _args;
			_FarmDB = navigationState.theFarm;

			if (args != null) {
				_FieldWorkOrderSeedRateOriginal = args.fieldWorkOrderSeedRateDB;
				_FieldWorkOrderSeedRate = FieldWorkOrderSeedRateDB_Manager.Clone (_FieldWorkOrderSeedRateOriginal);
				acceptCallback = args.acceptCallback;
			}
		}

		public override void RefreshData ()
		{
			// Each setter runs its handler with a value that already matches the clone, so the
			// crop variety ID is not cleared here.
			CropName = _FieldWorkOrderSeedRate.cropVarietyName;
			Rate = _FieldWorkOrderSeedRate.rate;
			RateUnit = _FieldWorkOrderSeedRate.rateUnit;

			// The crop picker records the crop ID instead of opening the variety picker. This
			// check opens the picker on the next refresh and then clears the ID, so it opens only
			// once per crop choice.
			if (_FieldWorkOrderSeedRate != null && DisplayCropVarietyScreenNextTimeShown != Guid.Empty.ToString()) {
				CropDB cropDB = CropDB_Manager.getCrop (DisplayCropVarietyScreenNextTimeShown);

				DisplayCropVarietyScreen (cropDB);

				this.DisplayCropVarietyScreenNextTimeShown = Guid.Empty.ToString();
			}
		}
		#endregion

		#region ---------- OnTextChanged Routines --------------------------------------------------------------------------------------

		private void CropTextBox_onTextChanged (string text)
		{
			// A name that differs from the stored one counts as a manual entry and clears the
			// variety ID, which makes SelectCropVarietyButtonPressed do nothing.
			if (text != _FieldWorkOrderSeedRate.cropVarietyName) {

				_FieldWorkOrderSeedRate.cropVarietyName = text;

				// -- Clear Crop Variety ID if value in the user entered string is 
				_FieldWorkOrderSeedRate.cropVarietyID = Guid.Empty.ToString();
			}
		}

		private void RateTextBox_onChanged (double rateValue)
		{
			_FieldWorkOrderSeedRate.rate = rateValue;
		}
		#endregion

		#region ---------- Buttons & Command Routines ----------------------------------------------------------------------------------

		public ICommand CancelButtonPressed {
			get {
				return new Command (() => {
					navigationState.navigationCoordinator.Back ();
				});
			}
		}

		public ICommand AcceptButtonPressed {
			get {
				return new Command (() => {

					// -- Copy Data
					FieldWorkOrderSeedRateDB_Manager.CopyInto (_FieldWorkOrderSeedRate, _FieldWorkOrderSeedRateOriginal);

					// -- Call Accept Callback
					if (acceptCallback != null) {
						// Receives the original object after CopyInto, not the clone.
						acceptCallback (_FieldWorkOrderSeedRateOriginal);
					}

					// Go Back
					navigationState.navigationCoordinator.Back();
				});
			}
		}

		private bool ChangesExist ()
		{
			return !FieldWorkOrderSeedRateDB_Manager.DataIsTheSameAs (_FieldWorkOrderSeedRateOriginal, _FieldWorkOrderSeedRate);
		}

		public void BackButtonPressed ()
		{
			// Navigation happens only in the supplied action; nothing runs for the other choice.
			if (ChangesExist ()) {
				navigationState.navigationCoordinator.DisplayMessage ("Warning",
																	  "Are you sure you want to go back without saving?",
																	  "Don't Go Back", "Go Back", null,
																	  () => {
																			navigationState.navigationCoordinator.Back ();
																	  });
			} else {
				navigationState.navigationCoordinator.Back ();
			}
		}


		public ICommand SelectCropButtonPressed {
			get {
				return new Command (async () => {
					List<CropDB> cropList;
					List<KeyValuePair<string, string>> cropListKVP = new List<KeyValuePair<string, string>> ();
					// -- Get Crops for Farm
					cropList = FarmDB_Manager.getCrops (_FarmDB, Global.navigationState.userDatabase);
					foreach (CropDB crop in cropList) {
						// Keys are crop IDs and values are crop names.
						cropListKVP.Add (new KeyValuePair<string, string> (crop.cropID, crop.cropName));
					}
					string CropID = Guid.Empty.ToString();
					navigationState.navigationCoordinator.DisplayPickerScreen (cropListKVP, "Select Crop", false, (Key, Value) => {
						CropID = Key;
						// The crop name is new text, so the handler clears any variety ID on the
						// clone.
						CropName = Value;

						// Queues the variety picker for the next RefreshData.
						DisplayCropVarietyScreenNextTimeShown = Key;
					});
				});
			}
		}

		private void DisplayCropVarietyScreen (CropDB cropDB)
		{
			List<CropVarietyDB> cropVarietyList;
			List<KeyValuePair<string, string>> cropVarietyListKVP = new List<KeyValuePair<string, string>> ();

			// -- Get Crops Varieties for Crop
			cropVarietyList = CropDB_Manager.getCropVarieties (cropDB);
			foreach (CropVarietyDB cropVariety in cropVarietyList) {
				// Keys are variety IDs; the shown text is the combined crop-and-variety string.
				cropVarietyListKVP.Add (new KeyValuePair<string, string> (cropVariety.cropVarietyID, CropVarietyDB_Manager.CropAndVarietyString (cropVariety)));
			}
			// -- Show PickerScreen
			navigationState.navigationCoordinator.DisplayPickerScreen (cropVarietyListKVP, "Select Variety", false, (Key, Value) => {
				CropVarietyDB cropVarietyDB = CropVarietyDB_Manager.getCropVariety (Key);

				_FieldWorkOrderSeedRate.cropVarietyID = Key;
				CropName = Value;
			});
		}

		public ICommand SelectCropVarietyButtonPressed {
			get {
				return new Command (() => {
					// Acts only when the clone holds a variety ID. It resolves that variety's crop
					// and reopens the picker for that crop.
					if (_FieldWorkOrderSeedRate.cropVarietyID != Guid.Empty.ToString()) {
						CropVarietyDB _cropVariety = CropVarietyDB_Manager.getCropVariety (_FieldWorkOrderSeedRate.cropVarietyID);

						if (_cropVariety != null) {
							CropDB _crop = CropVarietyDB_Manager.Crop (_cropVariety);
							if (_crop != null) {
								DisplayCropVarietyScreen (_crop);
							}
						}
					}
				});
			}
		}

		public ICommand SelectRateTypeButtonPressed {
			get {
				return new Command (async () => {
					List<SeedRateUnitDB> rateUnitList;
					List<string> rateUnitStrList = new List<string>();

					rateUnitList = SeedRateUnitDB_Manager.getSeedRateUnits ();
					foreach (SeedRateUnitDB sr in rateUnitList) {
						rateUnitStrList.Add (sr.unit);
					}
					await navigationState.navigationCoordinator.DisplayPickerScreen (rateUnitStrList, "Select Rate Unit", false, (Key, Value) => {
						// Only the property is set; its handler writes the unit into the clone.
						RateUnit = Value;
					});
				});
			}
		}

		void SeedRateUnit_onTextChanged (string text)
		{
			if (text != _FieldWorkOrderSeedRate.rateUnit) {
				_FieldWorkOrderSeedRate.rateUnit = text;
			}
		}

		public ICommand SelectSeedLotButtonPressed {
			get {
				return new Command (async () => {
					// Looks up the farm's seed rate calculations for the clone's current variety
					// ID.
					List<FarmSeedRateCalcDB> seedratelist = FarmSeedRateCalcDB_Manager.getSeedRatesByFarmAndCropVariety (_FarmDB.farmID, _FieldWorkOrderSeedRate.cropVarietyID, Global.navigationState.userDatabase);
					List<KeyValuePair<string, string>> seedratelistKVP = new List<KeyValuePair<string, string>> ();

					foreach (FarmSeedRateCalcDB seedrate in seedratelist) {
						// Pick up the first Altenative Seeding Rate, if any
						double rate = seedrate.altSeedingRate != 0 ? seedrate.altSeedingRate : seedrate.seedingRate;
						string rateUnit = seedrate.altSeedingRate != 0 ? seedrate.altSeedingRateUnit : seedrate.seedingRateUnit;

						seedratelistKVP.Add (new KeyValuePair<string, string> (seedrate.farmSeedRateCalcID, string.Format ("{0} - {1} {2}", seedrate.seedLot, rate.ToString ("0.##", CultureInfo.InvariantCulture), rateUnit)));
					}

					// -- Pick Seed Lot
					navigationState.navigationCoordinator.DisplayPickerScreen (seedratelistKVP, "Select Seed Lot", false, (Key, Value) => {
						// Finds the chosen entry by ID and applies the same alternative-first rule
						// as the label. The clone's fields are written directly, so the bound Rate
						// and RateUnit properties keep their old values.
						foreach (FarmSeedRateCalcDB thisSeedrate in seedratelist) {
							if (thisSeedrate.farmSeedRateCalcID.Equals (Key)) {

								if (thisSeedrate.altSeedingRate == 0) {
									_FieldWorkOrderSeedRate.rate = thisSeedrate.seedingRate;
									_FieldWorkOrderSeedRate.rateUnit = thisSeedrate.seedingRateUnit;
								} else {
									// -- Pick up the first Alternative Seeding Rate
									_FieldWorkOrderSeedRate.rate = thisSeedrate.altSeedingRate;
									_FieldWorkOrderSeedRate.rateUnit = thisSeedrate.altSeedingRateUnit;
								}
							}
						}
					});
				});
			}
		}
		#endregion
	}

	/// <summary>
	/// Inputs for the seed rate editor: the seed rate to edit and the callback run on Accept.
	/// </summary>
	public class FieldWorkOrder_SeedRate_Args
	{
		public FieldWorkOrderSeedRateDB fieldWorkOrderSeedRateDB { get; set; }
		public FieldWorkOrderSeedRateCallback acceptCallback { get; set; }
	}
}
