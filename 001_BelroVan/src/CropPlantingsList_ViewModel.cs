/*
 * Lists the fields of a farm with their crop plantings for one crop year, and lets the user switch
 * years or open one field's crops. RefreshData asks FarmDB_Manager for field-and-planting stubs
 * for the current year. For administrators it adds placeholder stubs for active fields that have
 * none. It then sorts the stubs and turns each into a row cell tagged with its stub. Picking a
 * year in the picker sets CropYear, which also retitles the screen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelroVan {
	public class CropPlantingsList_ViewModel :ViewModel_Base {
		private FarmDB _FarmDB;
		private int _cropYear;
		private CropPlantingsList_Args args;
		private bool _isLoadingMultiple;
		private string _screenTitle;

		public int CropYear {
			get { return _cropYear; }
			// Every year change also rewrites the title, so a year Y gives "Crops Y".
			set { _cropYear = value; ScreenTitle = "Crops " + CropYear.ToString(); OnPropertyChanged(nameof(CropYear)); }
		}
		public bool IsLoadingMultiple {
			get { return _isLoadingMultiple; }
			set { _isLoadingMultiple = value; }
		}

		public List<CropPlantingsListObject> cropsList = new List<CropPlantingsListObject>();
		public List<FieldAndCropPlantingDB_Stub> fieldAndCropPlantingsList = new List<FieldAndCropPlantingDB_Stub>();
		

		public CropPlantingsList_ViewModel(NavigationState navigationState, CropPlantingsList_Args _args):base(navigationState) {
			RightButtonVisible = true;
			RightButtonText = "Change Crop Year";
			args = _args;
			// Defaults to the current year, and a CropYear of 0 in the args also falls back to it.
			CropYear = DateTime.Now.Year;
			_FarmDB = navigationState.theFarm;
			if(args != null) {
				CropYear = args.CropYear != 0 ? args.CropYear : DateTime.Now.Year;
			}
		}



		public string ScreenTitle { get { return _screenTitle; } set { _screenTitle = value; OnPropertyChanged(nameof(ScreenTitle)); } }

		/// <summary>
		/// Takes the field from the planting's own fieldID when the stub's planting can be loaded,
		/// and from the stub's fieldID otherwise, as for the placeholder stubs.
		/// </summary>
		public ICommand CellPressed {
			get {
				return new Command<object>((Object tag)=> {
					if(tag is FieldAndCropPlantingDB_Stub) {
						FieldDB field = null;
						FieldAndCropPlantingDB_Stub fieldAndCropPlantingDB = tag as FieldAndCropPlantingDB_Stub;
						var cropPlanting = CropPlantingDB_Manager.getCropPlanting(fieldAndCropPlantingDB.cropPlantingID);

						if(cropPlanting != null) {
							field = FieldDB_Manager.getField(cropPlanting.fieldID);
						} else {
							field = FieldDB_Manager.getField(fieldAndCropPlantingDB.fieldID);
						}

						navigationState.navigationCoordinator.DisplayAddEditCropScreen(field, CropYear);
					}
				});
			}
		}

		public override void RefreshData() {
			_cells.Clear();
			bool alternateColor = false;
			// Replaces the whole stub list on every refresh, so placeholders added last time do
			// not build up.
			fieldAndCropPlantingsList = FarmDB_Manager.FieldAndCropPlantingStubsForCropYear(_FarmDB, Global.navigationState.userDatabase, CropYear);

			if(IsAdministrator) {
				foreach(var field in FarmDB_Manager.Fields(Global.navigationState.theFarm, Global.navigationState.userDatabase, true)) {
					// Only active fields that have no stub for this year get a placeholder, so a
					// field never shows twice. The placeholder carries the field's id, name and
					// unit, plus the current year, and has no planting id.
					if(field.active && !fieldAndCropPlantingsList.Any(t=>t.fieldID == field.fieldID)) {
						var ncld = new FieldAndCropPlantingDB_Stub() { fieldID = field.fieldID, fieldName = field.fieldName, cropYear = CropYear };
						fieldAndCropPlantingsList.Add(ncld);
						ncld.acresUnit = field.acresUnit;
					}
				}
			}

			// Sorts by the stub type's own ordering, after the placeholders are in, so
			// placeholders sit among the real rows rather than at the end.
			fieldAndCropPlantingsList.Sort();

			foreach(var fieldAndCropPlanting in fieldAndCropPlantingsList) {
				var cropRow = new CRCell_LabelAndFourValueFourLine();
				var cropPlanting = CropPlantingDB_Manager.getCropPlanting(fieldAndCropPlanting.cropPlantingID);
				string acresUnit = fieldAndCropPlanting.acresUnit;
				// An empty or missing unit is shown as "acres".
				if(acresUnit == null || acresUnit.Length == 0) { acresUnit = "acres"; }
				cropRow.title = fieldAndCropPlanting.fieldName;
				cropRow.value1 = fieldAndCropPlanting.acres.ToString() + " " + acresUnit;
				// Stubs whose planting cannot be loaded, such as placeholders, show "No crops
				// available" in place of variety names.
				cropRow.value2 = cropPlanting != null ? CropPlantingDB_Manager.CropVarietyNames(cropPlanting) : "No crops available";
				cropRow.Tag = fieldAndCropPlanting;
				cropRow.ShowAccessory = true;
				cropRow.ShowSeparator = true;
				_cells.Add(cropRow);
				alternateColor = !alternateColor;
			}

		}

		public ICommand RightButtonPressed {
			get {
				return new Command(async () => {
					// Makes sure the current year and the next year can always be picked. Each is
					// inserted at the front, next year last, so a stored list [Y-1, Y-2] becomes
					// [Y+1, Y, Y-1, Y-2].
					var cropYearList = FarmDB_Manager.CropYears(_FarmDB, Global.navigationState.userDatabase);
					if(!cropYearList.Contains(DateTime.Now.Year)) {
						cropYearList.Insert(0, DateTime.Now.Year);
					}
					if(!cropYearList.Contains(DateTime.Now.Year + 1)) {
						cropYearList.Insert(0, DateTime.Now.Year + 1);
					}
					var cropYearStrings = new List<string>();
					foreach(var cropYear in cropYearList) {
						cropYearStrings.Add(cropYear.ToString(CultureInfo.InvariantCulture));
					}
					await navigationState.navigationCoordinator.DisplayPickerScreen(cropYearStrings, "Crop Year", true, (Key, Value)=> {
						var newYear = CropYear;
						// The picked text is parsed with the invariant culture. If parsing fails,
						// CropYear keeps its value.
						if(Int32.TryParse(Value, NumberStyles.Any, CultureInfo.InvariantCulture, out newYear)) {
							CropYear = newYear;
						}
					});
				});
			}
		}

		public ICommand AddMultipleFieldsButton_onButtonPressed {
			get {
				return new Command(async () => {
					// IsLoadingMultiple stays true for as long as the batch field-selection screen
					// is being awaited.
					IsLoadingMultiple = true;
					await navigationState.navigationCoordinator.DisplayBatchCropPlantingSelectFieldsScreen(CropYear);
					IsLoadingMultiple = false;
				});
			}
		}
	}

	public class CropPlantingsList_Args {
		public bool IsAdministrator { get; set; }
		public int CropYear { get; set; }
	}
}
