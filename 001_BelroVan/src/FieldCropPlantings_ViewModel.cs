/*
 * Edits every crop planting of one field for one crop year, including how the field's acres are
 * split among them. The constructor loads the stored plantings with their varieties and snapshots
 * clones for change detection. RefreshData turns the list into FieldCropData rows that show how
 * many acres each planting could still take. Acre edits, additions and deletions change only the
 * in-memory list and the totals. SaveChanges then brings the database in line with that list on a
 * background task. It deletes what was removed and saves the rest.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using BelroVan.ResX;
using TimeZoneConverter;
using Xamarin.Forms;

namespace BelroVan {

	public class FieldCropPlantings_ViewModel :ViewModel_Base {
		private FarmContactDB _FarmContactDB;
		/// <summary>
		/// The working list that rows, commands and SaveChanges all use. Each FieldCropData row
		/// points back to one of its objects.
		/// </summary>
		public List<CropPlantingsListObject> cropPlantingsListObjects;
		/// <summary>
		/// Clones taken at load time, used only by hasUnsavedChanges.
		/// </summary>
		public List<CropPlantingsListObject> originalCropPlantingsListObjects;
		public Boolean isAdd = false;
		public string requestType = "";

		public String _UserID = Guid.Empty.ToString();
		public String _FarmContactID = Guid.Empty.ToString();
		private ObservableCollection<FieldCropData> fieldData;
		public string AssignedAcresStringFormat { get { return AppResources.MultiBind_AcresOfAcres; } }
		public ObservableCollection<FieldCropData> FieldData {
			get { return fieldData; }
			set { fieldData = value; OnPropertyChanged(nameof(FieldData)); }
		}

		private FieldDB _fieldDB;
		public FieldDB fieldDB {
			get { return _fieldDB; }
			set { _fieldDB = value; OnPropertyChanged(nameof(fieldDB)); }
		}

		private int _cropYear;
		public int CropYear { get { return _cropYear; } set { _cropYear = value; OnPropertyChanged(nameof(CropYear)); } }

		private string totalAcresOf;
		public string TotalAcresOf { get { return totalAcresOf; } set { totalAcresOf = value; OnPropertyChanged(nameof(TotalAcresOf)); } }
		public double TotalFieldAcres { get { return totalfieldAcres; } set { totalfieldAcres = value; OnPropertyChanged(nameof(TotalFieldAcres)); } }
		public double TotalAcresAssigned { get { return totalAcresAssigned; } set { totalAcresAssigned = value; OnPropertyChanged(nameof(TotalAcresAssigned)); } }
		private double totalfieldAcres;
		private double totalAcresAssigned;

		private string _assignedAcresUnits;
		public string AssignedAcresUnits { get { return _assignedAcresUnits; } set { _assignedAcresUnits = value; OnPropertyChanged(nameof(AssignedAcresUnits)); } }



		private FieldCropPlantings_ViewModel_Args args;

		public FieldCropPlantings_ViewModel(NavigationState navigationState, FieldCropPlantings_ViewModel_Args _args):base(navigationState) {
			LeftButtonVisible = true;
			RightButtonVisible = true;

			args = _args;

			_FarmContactDB = navigationState.theFarmContact;
			_UserID = navigationState.ClientDeviceUserDB.userid.ToString();
			_FarmContactID = _FarmContactDB.farmContactID;

			FieldData = new ObservableCollection<FieldCropData>();
			cropPlantingsListObjects = new List<CropPlantingsListObject>();


			// Loading happens only when args carries a field. Without one, the lists stay empty
			// and fieldDB stays null.
			if(args != null && args.fieldDB != null) {
				fieldDB = args.fieldDB;
				CropYear = args.cropYear;
				TotalFieldAcres = fieldDB.acresNominal;


				var cropPlantings = FieldDB_Manager.CropPlantingsForCropYear(fieldDB, CropYear);
				foreach(var cropPlanting in cropPlantings) {
					CropPlantingsListObject cl = new CropPlantingsListObject() {
						cropPlanting = cropPlanting,
						field = CropPlantingDB_Manager.Field(cropPlanting),
						cropPlantingVarietyList = CropPlantingDB_Manager.CropPlantingVarieties(cropPlanting),
					};
					cropPlantingsListObjects.Add(cl);
				}

				// An empty or missing unit falls back to "acres".
				AssignedAcresUnits = !String.IsNullOrEmpty(fieldDB.acresUnit) ? fieldDB.acresUnit : "acres";
				// Must run after the list is filled, so the snapshot matches what was loaded.
				createClone();
			}
		}



		public string ScreenTitle { get { return AppResources.EditFieldCrops; } }

		public override void RefreshData() {
			FieldData.Clear();
			bool alternateColor = false;
			// Updates the totals before the rows are rebuilt.
			RecalculateAssignedAcres();
			double otherAcresChanged = 0;
			foreach(var o in cropPlantingsListObjects) {
				var fcd = new FieldCropData();
				// One optional decimal with the invariant culture, so 12.34 shows as "12.3" and 12
				// as "12".
				fcd.Acres = o.cropPlanting.acres.ToString("0.#", CultureInfo.InvariantCulture);

				// Each row's "available" figure is the field's acres minus the acres of the rows
				// above it. With a 100-acre field and plantings of 30, 50 and 40, the rows show
				// 100, 70 and 20. When the rows above already exceed the field, the row shows 0.
				if(otherAcresChanged <= fieldDB.acresNominal) {
					fcd.AcresOf = " of " + (fieldDB.acresNominal - otherAcresChanged).ToString() + " available acres:";
				} else {
					fcd.AcresOf = " of 0 available acres:";
				}
				otherAcresChanged += o.cropPlanting.acres;
				StringBuilder sb = new StringBuilder();
				for(int i = 0; i < o.cropPlantingVarietyList.Count; i++) {
					if(i > 0) { sb.Append(", "); }
					sb.Append(o.cropPlantingVarietyList[i].cropVarietyName);
				}
				fcd.Crops = sb.ToString();
				// Rows alternate colour, starting with LightGray.
				fcd.BgColor = alternateColor ? Color.White : Color.LightGray;
				fcd.Tag = o;
				FieldData.Add(fcd);

				alternateColor = !alternateColor;
			}

		}

		public ICommand AcresTextChanged {
			get {
				return new Command<object>((object Tag) => {
					FieldCropData fcd = Tag as FieldCropData;
					if(fcd != null) {
						double d = 0;
						// The edited text is parsed with the invariant culture. If parsing fails,
						// the planting keeps its old acres, but the totals are still recalculated.
						if(Double.TryParse(fcd.Acres, NumberStyles.Any, CultureInfo.InvariantCulture, out d)) {
							fcd.Tag.cropPlanting.acres = d;
						}
						RecalculateAssignedAcres();
					}
				});
			}
		}

		public ICommand AddCropSplitFieldPressed {
			get {
				return new Command(() => {
					// The new planting is appended with whatever acres are still unassigned, then
					// every row is rebuilt.
					AddNewCropPlanting();
					RefreshData();
				});
			}
		}

		public ICommand RightButtonPressed {
			get {
				return new Command(async () => {
						bool continueSave = true;
						// When more acres are assigned than the field holds, the user is asked
						// first. The callback beside the No button cancels the save.
						if(TotalAcresAssigned > TotalFieldAcres) {
							await navigationState.navigationCoordinator.DisplayMessage(AppResources.SaveFieldCrops, AppResources.Prompt_VerifyAssignTooManyAcres, AppResources.ButtonText_No, AppResources.ButtonText_Yes, () => {
								continueSave = false;
							}, null);
						}
						if(continueSave) {
							// The save is awaited before going back, so the previous screen only
							// appears once the database work has finished.
							await SaveChanges();
							navigationState.navigationCoordinator.Back();
						}
				});
			}
		}

		/// <summary>
		/// Clones each list object one by one, so the snapshot holds separate objects from the
		/// working list.
		/// </summary>
		public void createClone() {
			originalCropPlantingsListObjects = new List<CropPlantingsListObject>();
			foreach(var o in cropPlantingsListObjects) {
				originalCropPlantingsListObjects.Add(o.Clone());
			}
		}

		/// <summary>
		/// Compares by position: first the list lengths, then each planting, then each planting's
		/// varieties. A reordered list therefore counts as a change.
		/// </summary>
		public bool hasUnsavedChanges() {
			if(originalCropPlantingsListObjects.Count != cropPlantingsListObjects.Count) {
				return true;
			}
			for(int i = 0; i < cropPlantingsListObjects.Count; i++) {
				if(!CropPlantingDB_Manager.DataIsTheSameAs(originalCropPlantingsListObjects[i].cropPlanting, cropPlantingsListObjects[i].cropPlanting)) {
					return true;
				}
				List<CropPlantingVarietyDB> originalCropVarieties = originalCropPlantingsListObjects[i].cropPlantingVarietyList;
				List<CropPlantingVarietyDB> newCropVarieties = cropPlantingsListObjects[i].cropPlantingVarietyList;
				if(originalCropVarieties.Count != newCropVarieties.Count) {
					return true;
				}
				for(int j = 0; j < originalCropVarieties.Count; j++) {
					if(!CropPlantingVarietyDB_Manager.DataIsTheSameAs(originalCropVarieties[j], newCropVarieties[j])) {
						return true;
					}
				}
			}
			return false;
		}

		public async Task SaveChanges() {
			// The database work runs on a background task through Task.Run.
			await Task.Run(()=> {
				//check for removed CropPlanting items
				foreach(var savedCropPlanting in FieldDB_Manager.CropPlantingsForCropYear(fieldDB, CropYear)) {
					//is this cropPlanting present in the new set
					var cropPlantingExists = cropPlantingsListObjects.FirstOrDefault(c => c.cropPlanting.cropPlantingID == savedCropPlanting.cropPlantingID);
					// Stored plantings for this field and year whose id is no longer in the
					// working list are deleted. This is how in-memory deletions reach the
					// database.
					if(cropPlantingExists == null) {
						//delete it from db
						CropPlantingDB_Manager.Delete(savedCropPlanting);
					}
				}

				foreach(var o in cropPlantingsListObjects) {
					var cropPlanting = o.cropPlanting;
					// The planting is saved before its stored varieties are read back for
					// comparison.
					CropPlantingDB_Manager.Save(cropPlanting);
					List<CropPlantingVarietyDB> cropPlantingVarietyList = o.cropPlantingVarietyList;

					//check for removed CropPlantingVariety items
					foreach(var savedCropPlantingVariety in CropPlantingDB_Manager.CropPlantingVarieties(cropPlanting)) {
						//is this CropPlantingVariety present in the new set
						var CropPlantingVarietyExists = cropPlantingVarietyList.FirstOrDefault(c => c.cropPlantingVarietyID == savedCropPlantingVariety.cropPlantingVarietyID);
						// Stored varieties of this planting whose id is gone from its list are
						// deleted before the remaining ones are saved.
						if(CropPlantingVarietyExists == null) {
							//delete it from db
							CropPlantingVarietyDB_Manager.Delete(savedCropPlantingVariety);
						}
					}
					foreach(var cpv in cropPlantingVarietyList) {
						// For each variety, updateCropPlantingVarietyName runs before Save.
						CropPlantingVarietyDB_Manager.updateCropPlantingVarietyName(cpv);
						CropPlantingVarietyDB_Manager.Save(cpv);
					}
				}
			});
		}

		public CropPlantingsListObject AddNewCropPlanting() {
			double otherAcresChanged = 0;
			foreach(var o in cropPlantingsListObjects) {
				otherAcresChanged += o.cropPlanting.acres;
			}
			double unassignedAcres = 0;
			// The new planting gets the field's remaining acres. With 100 acres and plantings of
			// 30 and 50, it gets 20. When the plantings already exceed the field, it gets 0.
			if(otherAcresChanged <= fieldDB.acresNominal) {
				unassignedAcres = fieldDB.acresNominal - otherAcresChanged;
			} else {
				unassignedAcres = 0;
			}

			var newCropPlanting = FarmDB_Manager.NewCropPlanting(Global.navigationState.theFarm, fieldDB, CropYear, unassignedAcres);
			var newCropListItem = new CropPlantingsListObject();
			newCropListItem.cropPlanting = newCropPlanting;
			newCropListItem.cropPlantingVarietyList = new List<CropPlantingVarietyDB>();
			newCropListItem.field = fieldDB;
			cropPlantingsListObjects.Add(newCropListItem);
			return newCropListItem;
		}

		public ICommand EditCropPlantingPressed {
			get {
				return new Command<object>((object Tag) => {
					if(Tag is CropPlantingsListObject) {
						CropPlantingsListObject editListItem = Tag as CropPlantingsListObject;
						// Passes the list object itself, so whatever the next screen writes into
						// it shows up in this list.
						navigationState.navigationCoordinator.DisplayAddEditCropPlantingScreen(editListItem);
					}
				});
			}
		}

		/// <summary>
		/// Removes by position only. The rows are not rebuilt.
		/// </summary>
		public void RemoveCropPlanting(int index) {
			cropPlantingsListObjects.RemoveAt(index);
		}

		public ICommand DeleteCropPlantingPressed {
			get {
				return new Command<object>(async (object Tag) => {
					if(Tag is CropPlantingsListObject) {
						CropPlantingsListObject editListItem = Tag as CropPlantingsListObject;
						bool didDelete = false;
						string cropList = "";
						// Joins the planting's variety names with ", " for the confirmation
						// prompt.
						for(int i = 0; i < editListItem.cropPlantingVarietyList.Count; i++) {
							if(i > 0) { cropList += ", "; }
							cropList += editListItem.cropPlantingVarietyList[i].cropVarietyName;
						}
						
						await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to remove " + cropList, "Don't Remove it", "Remove it", null, () => {
						// Removes every entry that shares the tapped planting's id, from memory
						// only. The database row goes on the next SaveChanges.
						var arrayToDelete = cropPlantingsListObjects.Where(clo => clo.cropPlanting.cropPlantingID == editListItem.cropPlanting.cropPlantingID).ToList<CropPlantingsListObject>();
							if(arrayToDelete != null) {
								foreach(var item in arrayToDelete) {
									didDelete = cropPlantingsListObjects.Remove(item);
								}
							}
							// Rows are rebuilt only when something was actually removed.
							if(didDelete) {
								RefreshData();
							}
						});
					}
				});
			}
		}

		public void HomeButtonPressed() {
			// Goes home only when the working list matches the load-time snapshot.
			if(!hasUnsavedChanges()) {
				navigationState.navigationCoordinator.Home();
			}
		}

		public void BackButtonPressed() {
			hasUnsavedChanges();
		}

		public ICommand LeftButtonPressed {
			get {
				return new Command(()=> {
					// Goes back without calling SaveChanges, so nothing is written to the
					// database.
					navigationState.navigationCoordinator.Back();
				});
			}
		}

		// this aggregates the cropPlantings for the field and adds their acres.
		private void RecalculateAssignedAcres() {
			double calculatedAcres = 0;
			foreach(var o in cropPlantingsListObjects) {
				calculatedAcres += o.cropPlanting.acres;
			}
			TotalAcresAssigned = calculatedAcres;
			String message = AppResources.MultiBind_AcresOfAcres;
			// Passes the assigned total as argument 0 and the field's acres as argument 1 to the
			// resource format string.
			TotalAcresOf = String.Format(message, TotalAcresAssigned, TotalFieldAcres);
		}
	}

	/// <summary>
	/// One row of the screen. Tag points at the planting's list object, so the acres and delete
	/// commands can reach the planting behind the row.
	/// </summary>
	public class FieldCropData {
		public String Acres { get; set; }
		public String AcresOf { get; set; }
		public String Crops { get; set; }
		public Color BgColor { get; set; }
		public CropPlantingsListObject Tag { get; set; }

	}

	/// <summary>
	/// The constructor loads anything only when fieldDB is set. cropYear picks which plantings are
	/// loaded.
	/// </summary>
	public class FieldCropPlantings_ViewModel_Args {
		public FieldDB fieldDB { get; set; }
		public int cropYear { get; set; }
	}
}
