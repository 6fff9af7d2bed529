/*
 * Edits one product line of a field work order on a working copy and writes it back to the
 * caller's object only when Accept is pressed. RefreshData clones the product from the args and
 * pushes its fields through the bound properties. Each property setter forwards the new value to a
 * handler that writes it into the clone. Changes to rate or rate unit recompute the total quantity
 * over the field acres through Spraying_Helper.GetTotalProduct. The product and standard-rate
 * pickers look up herbicides and cache their standard rates per herbicide ID. Accept copies the
 * clone into the original and invokes the callback, while Back warns first when the clone differs
 * from the original.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenraTec.Models.Spraying;
using Xamarin.Forms;
using System.Globalization;

namespace BelroVan
{
	public class FieldWorkOrder_Product_ViewModel : ViewModel_Base
	{
		#region ---------- Private Member Variables -----------------------------------------------------------------------------------

		/// <summary>
		/// The working copy that every setter and picker changes. It stays null when no args were
		/// supplied.
		/// </summary>
		FieldWorkOrderProductDB fieldWorkOrderProduct;

		/// <summary>
		/// The caller's object. It is written only by Accept's CopyInto, and ChangesExist uses it
		/// as the baseline.
		/// </summary>
		FieldWorkOrderProductDB _FieldWorkOrderProductOriginal;
		/// <summary>
		/// Set to true by the constructor and not changed anywhere else in this class.
		/// </summary>
		bool isAdd;

		FieldWorkOrderProductCallback acceptCallback;

		#endregion

		public FieldWorkOrderProductDB _FieldWorkOrderProduct
		{
			get { return fieldWorkOrderProduct; }
			set { fieldWorkOrderProduct = value; OnPropertyChanged("_FieldWorkOrderProduct"); }
		}

		public bool IsAdd
		{
			get { return isAdd; }
			set { isAdd = value; OnPropertyChanged("IsAdd"); }
		}

		private bool _showTotalQuantities = false;
		public bool ShowTotalQuantities
		{
			get { return _showTotalQuantities; }
			set { _showTotalQuantities = value; OnPropertyChanged ("ShowTotalQuantities"); }
		}

		// -- Product
		private string productname;
		public string ProductName
		{
			get { return productname; }
			// Each editable property stores the value, pushes it into the working copy through its
			// handler, and only then raises the change notification.
			set { productname = value; ProductTextBox_onTextChanged (value); OnPropertyChanged ("ProductName"); }
		}

		// -- Rate
		private string rate;
		public string Rate
		{
			get { return rate; }
			set { rate = value; RateTextBox_onTextChanged (value); OnPropertyChanged ("Rate"); }
		}

		private string rateUnit;
		public string RateUnit
		{
			get { return rateUnit; }
			set { rateUnit = value; HerbicideRateUnit_onTextChanged (value); OnPropertyChanged ("RateUnit"); }
		}

		double totalQtyOfProduct;
		public double TotalQuantityOfProduct
		{
			get { return totalQtyOfProduct; }
			set { totalQtyOfProduct = value; TotalQuantityTextBoxChanged (value); OnPropertyChanged ("TotalQuantityOfProduct"); }
		}

		private string totalQtyUnit;
		public string TotalQuantityUnit
		{
			get { return totalQtyUnit; }
			set { totalQtyUnit = value; TotalQuantityUnit_onTextChanged (value); OnPropertyChanged ("TotalQuantityUnit"); }
		}

		private string _notes;
		public string Notes
		{
			get { return _notes; }
			set { _notes = value; Notes_onTextChanged (value); OnPropertyChanged ("Notes"); }
		}

		private string _hoursRainfast;
		public string HoursRainfast
		{
			get { return _hoursRainfast; }
			set { _hoursRainfast = value; HoursRainfast_onTextChanged (value); OnPropertyChanged ("HoursRainfast"); }
		}

		public string ScreenTitle { get { return "Edit Product"; } }

		/// <summary>
		/// Acreage the totals are computed over. It is zero until RefreshData reads it from the
		/// args.
		/// </summary>
		double _FieldAcres = 0;
		/// <summary>
		/// ID whose standard rates are currently held in _HerbicideRates. The empty GUID string
		/// means nothing is cached.
		/// </summary>
		string _HerbicideID = Guid.Empty.ToString();
		List<HerbicideRateDB> _HerbicideRates = new List<HerbicideRateDB>();

		private bool enableRateSelection = false;
		public bool EnableRateSelection
		{
			get { return enableRateSelection; }
			set { enableRateSelection = value; OnPropertyChanged("EnableRateSelection"); }
		}

		FieldWorkOrder_Product_Args args;

		public FieldWorkOrder_Product_ViewModel (NavigationState navigationState, FieldWorkOrder_Product_Args _args) : base (navigationState)
		{
			// With null args, RefreshData leaves the working copy null and skips every property
			// setter.
			_FieldWorkOrderProduct = null;

			_FieldWorkOrderProductOriginal = null;
			args = _args;
			IsAdd = true;

			RefreshData ();
		}

		public override void RefreshData ()
		{
			if (args != null) {

				// -- FieldWorkOrderDB
				_FieldWorkOrderProductOriginal = args.fieldWorkOrderProductDB;
				// Edits go to this clone; the original is written only by Accept's CopyInto.
				_FieldWorkOrderProduct = FieldWorkOrderProductDB_Manager.Clone (_FieldWorkOrderProductOriginal);

				// -- Callback
				acceptCallback = args.acceptCallback;
				ShowTotalQuantities = args.showTotalQuantities;
				_FieldAcres = args.fieldAcres;
			} else {
				_FieldWorkOrderProduct = null;
				acceptCallback = null;
			}

			if (_FieldWorkOrderProduct != null) {

				// -- Name
				ProductName = _FieldWorkOrderProduct.herbicide;

				// Standard rates are loaded before Rate is set, so EnableRateSelection reflects
				// the stored herbicide.
				GetStandardRates (_FieldWorkOrderProduct.herbicideID);
				// -- Rate
				Rate = (_FieldWorkOrderProduct.rate != null ? _FieldWorkOrderProduct.rate.ToString("0.##", CultureInfo.InvariantCulture) : "");
				EnableRateSelection = _HerbicideRates.Count > 0;

				// -- Rate Unit
				RateUnit = _FieldWorkOrderProduct.rateType;

				// When totals are hidden, the total properties are left unset, although the rate
				// handler above may already have written totals into the working copy.
				if (ShowTotalQuantities) {

					// -- Total Quantity Of Product
					TotalQuantityOfProduct = (_FieldWorkOrderProduct.totalQuantityOfProduct != null ? _FieldWorkOrderProduct.totalQuantityOfProduct : 0.0);

					// -- Total Quantity Unit
					TotalQuantityUnit = _FieldWorkOrderProduct.totalQuantityUnit;
				}

				// -- Hours Rainfast
				HoursRainfast = _FieldWorkOrderProduct.hoursRainfast;

				// -- Notes
				Notes = _FieldWorkOrderProduct.notes;
			}
		}

		private void ProductTextBox_onTextChanged (string text)
		{
			// Only text that differs from the stored name counts as a manual edit. That clears the
			// herbicide ID, which makes SelectRateButtonPressed do nothing until a product is
			// picked again.
			if (text != _FieldWorkOrderProduct.herbicide) {

				_FieldWorkOrderProduct.herbicide = text;

				// -- Clear Herbicide ID if value in the user entered string is 
				_FieldWorkOrderProduct.herbicideID = Guid.Empty.ToString ();
			}
		}
		 
		private void RateTextBox_onTextChanged (string text)
		{
			double textDbl = 0;
			// Text that does not parse, such as an empty box, leaves the stored rate and totals
			// unchanged. Otherwise the new rate, the current rate unit and the field acres go to
			// GetTotalProduct, and its result updates both the working copy and the displayed
			// totals.
			if (Double.TryParse (text, NumberStyles.Any, CultureInfo.InvariantCulture, out textDbl)) {
				_FieldWorkOrderProduct.rate = textDbl;

				// -- Update Total
				RateTotal rateTotal;
				rateTotal = Spraying_Helper.GetTotalProduct (_FieldWorkOrderProduct.rate, _FieldWorkOrderProduct.rateType, _FieldAcres);

				_FieldWorkOrderProduct.totalQuantityOfProduct = rateTotal.TotalQuantityOfProduct;
				_FieldWorkOrderProduct.totalQuantityUnit = rateTotal.TotalQuantityUnit;

				// Setting the bound total properties also runs their handlers, which write the
				// same values into the working copy again.
				TotalQuantityOfProduct = rateTotal.TotalQuantityOfProduct;
				TotalQuantityUnit = rateTotal.TotalQuantityUnit;
			}
		}

		private void TotalQuantityTextBoxChanged (double value)
		{
			_FieldWorkOrderProduct.totalQuantityOfProduct = value;
		}

		private void TotalQuantityUnit_onTextChanged (string text)
		{
			if (text != _FieldWorkOrderProduct.totalQuantityUnit) {
				_FieldWorkOrderProduct.totalQuantityUnit = text;
			}
		}


		public ICommand CancelButtonPressed {
			get {
				return new Command (() => {
					// Leaves without the unsaved-changes check that BackButtonPressed applies.
					navigationState.navigationCoordinator.Back ();
				});
			}
		}

		public ICommand AcceptButtonPressed {
			get {
				return new Command (() => {

					// -- Copy Data
					FieldWorkOrderProductDB_Manager.CopyInto (_FieldWorkOrderProduct, _FieldWorkOrderProductOriginal);

					// -- Call Accept Callback
					acceptCallback?.Invoke (_FieldWorkOrderProductOriginal);

					// Go BAck
					navigationState.navigationCoordinator.Back();
				});
			}
		}

		private bool ChangesExist ()
		{
			// True when DataIsTheSameAs finds the working copy differs from the original.
			return !FieldWorkOrderProductDB_Manager.DataIsTheSameAs (_FieldWorkOrderProductOriginal, _FieldWorkOrderProduct);
		}

		public void BackButtonPressed ()
		{
			if (ChangesExist ()) {
				// Navigation happens only in the supplied action; nothing runs for the other
				// choice.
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

		public ICommand SelectProductButtonPressed {
			get {
				return new Command (() => {
					List<HerbicideDB> herbicideList;
					List<KeyValuePair<string, string>> herbicideListKVP = new List<KeyValuePair<string, string>> ();

					// -- Get Herbicide List
					herbicideList = FarmDB_Manager.getHerbicideList (navigationState.theFarm, Global.navigationState.userDatabase);
					// Herbicides with an empty name are left out of the picker. Keys are herbicide
					// IDs.
					foreach (HerbicideDB herbicide in herbicideList) {
						if (herbicide.name != "") {
							herbicideListKVP.Add (new KeyValuePair<string, string> (herbicide.herbicideID, herbicide.name));
						}
					}

					// -- Show PickerScreen
					navigationState.navigationCoordinator.DisplayPickerScreen (herbicideListKVP, "Select Product", true, (Key, Value) => {

						// ID and name are set on the working copy first, so the ProductName setter
						// below sees an unchanged name and does not clear the ID.
						_FieldWorkOrderProduct.herbicideID = Key;
						_FieldWorkOrderProduct.herbicide = Value;
						ProductName = Value;

						HerbicideDB seedDB = HerbicideDB_Manager.getHerbicide (Key);
						// Rainfast hours and herbicide group are written straight to the working
						// copy; the HoursRainfast property is not updated here.
						_FieldWorkOrderProduct.hoursRainfast = seedDB.hoursRainFast;

						_FieldWorkOrderProduct.herbicideGroup = seedDB.herbicideGroup;

						GetStandardRates (seedDB.herbicideID);
						EnableRateSelection = _HerbicideRates.Count > 0;
					});
				});
			}
		}

		private void HoursRainfast_onTextChanged (string text)
		{
			if (text != _FieldWorkOrderProduct.hoursRainfast) {
				_FieldWorkOrderProduct.hoursRainfast = text;
			}
		}

		void GetStandardRates (string HerbicideID)
		{
			// Skips the lookup when rates for this ID are already cached. An unknown ID resets the
			// cache to the empty GUID and an empty list, so callers then set EnableRateSelection
			// to false.
			if (HerbicideID != _HerbicideID) {
				HerbicideDB herbicideDB = HerbicideDB_Manager.getHerbicide (HerbicideID);

				if (herbicideDB != null) {
					_HerbicideID = HerbicideID;
					_HerbicideRates = HerbicideDB_Manager.StandardRates (herbicideDB);
				} else {
					_HerbicideID = Guid.Empty.ToString();
					_HerbicideRates = new List<HerbicideRateDB> ();
				}
			}
		}

		public ICommand SelectRateButtonPressed {
			get {
				return new Command(() => { 
				
					// Does nothing for a product typed by hand, since its ID is then the empty
					// GUID.
					if (_FieldWorkOrderProduct.herbicideID != Guid.Empty.ToString()) {

						HerbicideDB hd =  HerbicideDB_Manager.getHerbicide (_FieldWorkOrderProduct.herbicideID);
						if (hd != null) {
							GetStandardRates (hd.herbicideID);

							List<KeyValuePair<string, string>> rates = new List<KeyValuePair<string, string>> ();
							foreach (HerbicideRateDB rate in _HerbicideRates) {
								// A rate of 1.5 is shown as "1.5", then two spaces, then its unit.
								// The key is the rate's ID, which the callback uses to look up the
								// full record.
								string ratetext = rate.herbicideRate.ToString (CultureInfo.InvariantCulture) + "  " + rate.herbicideRateUnit;
								rates.Add (new KeyValuePair<string, string> (rate.herbicideRateID, ratetext));
							}

							if (rates.Count > 0) {
								// -- Show PickerScreen
								navigationState.navigationCoordinator.DisplayPickerScreen (rates, "Select Herbicide Rate", false, (Key, Value) => {
									HerbicideRateDB herbicideRateDB = HerbicideRateDB_Manager.getHerbicideRate (Key);
									_FieldWorkOrderProduct.rate = herbicideRateDB.herbicideRate;
									_FieldWorkOrderProduct.rateType = herbicideRateDB.herbicideRateUnit;

									RateTotal rateTotal;
									rateTotal = Spraying_Helper.GetTotalProduct (_FieldWorkOrderProduct.rate, _FieldWorkOrderProduct.rateType, _FieldAcres);

									_FieldWorkOrderProduct.totalQuantityOfProduct = rateTotal.TotalQuantityOfProduct;
									_FieldWorkOrderProduct.totalQuantityUnit = rateTotal.TotalQuantityUnit;

									// Rate and rate type are already in the working copy, so
									// RateUnit's handler sees a matching unit and does nothing.
									// Rate's handler still reparses the text and recomputes
									// totals.
									Rate = _FieldWorkOrderProduct.rate.ToString (CultureInfo.InvariantCulture);
									RateUnit = _FieldWorkOrderProduct.rateType;

									TotalQuantityOfProduct = _FieldWorkOrderProduct.totalQuantityOfProduct;
									TotalQuantityUnit = _FieldWorkOrderProduct.totalQuantityUnit;
								});
							}
						}
					}
				});
			}
		}

		public ICommand SelectRateUnitButtonPressed {
			get {
				return new Command (async () => {
					List<HerbicideRateUnitDB> rateUnitList;
					List<string> rateUnitStrList = new List<string>();
						
					rateUnitList = HerbicideRateUnitDB_Manager.getRateUnits ();
					foreach (HerbicideRateUnitDB hr in rateUnitList) {
						rateUnitStrList.Add (hr.unit);
					}
					await navigationState.navigationCoordinator.DisplayPickerScreen (rateUnitStrList, "Select Rate Unit", false, (Key, Value) => {
						// RateUnit is set before rateType, so its handler sees a new unit,
						// recomputes the totals and updates the displayed totals. The lines after
						// repeat that work on the working copy.
						RateUnit = Value;

						_FieldWorkOrderProduct.rateType = Value;

						RateTotal rateTotal;
						rateTotal = Spraying_Helper.GetTotalProduct (_FieldWorkOrderProduct.rate, _FieldWorkOrderProduct.rateType, _FieldAcres);

						_FieldWorkOrderProduct.totalQuantityOfProduct = rateTotal.TotalQuantityOfProduct;
						_FieldWorkOrderProduct.totalQuantityUnit = rateTotal.TotalQuantityUnit;
					});

				});
			}
		}

		void HerbicideRateUnit_onTextChanged (string text)
		{
			// Equal text is ignored, so setting the same unit again does not recompute totals.
			if (text != _FieldWorkOrderProduct.rateType) {

				_FieldWorkOrderProduct.rateType = text;

				RateTotal rateTotal;
				rateTotal = Spraying_Helper.GetTotalProduct (_FieldWorkOrderProduct.rate, _FieldWorkOrderProduct.rateType, _FieldAcres);

				_FieldWorkOrderProduct.totalQuantityOfProduct = rateTotal.TotalQuantityOfProduct;
				TotalQuantityOfProduct = rateTotal.TotalQuantityOfProduct;

				_FieldWorkOrderProduct.totalQuantityUnit = rateTotal.TotalQuantityUnit;
				TotalQuantityUnit = rateTotal.TotalQuantityUnit;
			}
		}

		private void Notes_onTextChanged (string text)
		{
			if (text != _FieldWorkOrderProduct.notes) {
				_FieldWorkOrderProduct.notes = text;
			}
		}
	}

	/// <summary>
	/// Inputs for the product editor: the product to edit, the callback run on Accept, whether
	/// totals are shown, and the acres the totals cover.
	/// </summary>
	public class FieldWorkOrder_Product_Args
	{
		public FieldWorkOrderProductDB fieldWorkOrderProductDB { get; set; }
		public FieldWorkOrderProductCallback acceptCallback { get; set; }
		public bool showTotalQuantities { get; set; }
		public double fieldAcres { get; set; } // -- Acreage of applying over entire field
	}
}
