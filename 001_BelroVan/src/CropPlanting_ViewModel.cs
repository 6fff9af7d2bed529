/*
 * Edits one crop planting and its list of crop varieties on a working copy, and writes the edits
 * back to the caller's object only on accept. The constructor clones the object passed in through
 * the args and keeps the passed-in object as the original. RefreshData builds one editable cell
 * per variety from the working copy. The accept command copies the working copy's parts into the
 * original and goes back. hasUnsavedChanges compares the two copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelroVan{
	public class CropPlanting_ViewModel :ViewModel_Base {
		private FarmContactDB _FarmContactDB;

		/// <summary>
		/// Working copy that every cell, command and RefreshData reads and changes.
		/// </summary>
		public CropPlantingsListObject cropPlantingsListObject;
		/// <summary>
		/// The object the caller passed in. It is left alone until SaveChanges copies the working
		/// copy's parts into it.
		/// </summary>
		public CropPlantingsListObject originalCropPlantingsListObject;
		

		public bool isAdd = false;
		public String requestType = "";

		public String _UserID = Guid.Empty.ToString();
		public String _FarmContactID = Guid.Empty.ToString();
	

		private FieldDB _fieldDB;
		public FieldDB fieldDB { get { return _fieldDB; } set { _fieldDB = value; OnPropertyChanged(nameof(fieldDB)); } }

		private int _cropYear;
		public int CropYear { get { return _cropYear; } set { _cropYear = value; OnPropertyChanged(nameof(CropYear)); } }




		private CropPlanting_ViewModel_Args args;

		private String addIntercropMixedCropButtonCellText;
		public String AddIntercropMixedCropButtonCellText { get { return addIntercropMixedCropButtonCellText; } set { addIntercropMixedCropButtonCellText = value; OnPropertyChanged(nameof(AddIntercropMixedCropButtonCellText)); } }
		private string assignedAcresText;
		public String AssignedAcresText { get { return assignedAcresText; } set { assignedAcresText = value; OnPropertyChanged(nameof(AssignedAcresText)); } }
		private string _assignedLandAreaLabelText="";
		public string AssignedLandAreaLabelText { get { return _assignedLandAreaLabelText; } set { _assignedLandAreaLabelText = value; OnPropertyChanged(nameof(AssignedLandAreaLabelText)); } }

		/// <summary>
		/// When args or its list object is null, both list-object fields and fieldDB stay null, and
		/// RefreshData and the commands then have nothing to work on.
		/// </summary>
		public CropPlanting_ViewModel(NavigationState navigationState, CropPlanting_ViewModel_Args _args):base(navigationState) {
			args = _args;

			_FarmContactDB = navigationState.theFarmContact;
			_UserID = navigationState.ClientDeviceUserDB.userid.ToString();
			_FarmContactID = _FarmContactDB.farmContactID;
			if(args != null && args.cropPlantingsListObject != null) {
				// Edits go to a clone, so leaving the screen without SaveChanges does not touch
				// the caller's object.
				cropPlantingsListObject = args.cropPlantingsListObject.Clone();
				originalCropPlantingsListObject = args.cropPlantingsListObject;
				fieldDB = cropPlantingsListObject.field;
				CropYear = cropPlantingsListObject.cropPlanting.cropYear;
			}
		}


	

		public string ScreenTitle { get { return "Edit Crops"; } }

		/// <summary>
		/// Rebuilds the cell list from scratch from the working copy. Running it again after an
		/// edit or delete shows the current varieties.
		/// </summary>
		public override void RefreshData() {
			bool alternateColor = false;
			_cells.Clear();


			var cropPlanting = cropPlantingsListObject.cropPlanting;
			var acres = cropPlanting.acres;
			// For example, planting acres 40 on a field with acresNominal 160 gives "40 of 160".
			AssignedAcresText = acres.ToString() + " of " + fieldDB.acresNominal.ToString();
			for(int i = 0; i < cropPlantingsListObject.cropPlantingVarietyList.Count; i++) {
				var cropVariety = new CRCell_SingleLabelEditDeleteButton();
				cropVariety.label += cropPlantingsListObject.cropPlantingVarietyList[i].cropVarietyName;
				cropVariety.BGColor = CRCell_Color.LightGrey;
				// The tag pairs the working copy with the variety's index i, so the edit and
				// delete commands can find the exact variety that was tapped.
				cropVariety.Tag = new CropPlantingsListObjectEditItem(cropPlantingsListObject, i);
				_cells.Add(cropVariety);
				alternateColor = !alternateColor;
			}
			// The button reads "Add Crop" while the planting has no varieties, and "Add
			// Intercrop/Mixed Crop" once it has at least one.
			if(cropPlantingsListObject.cropPlantingVarietyList.Count > 0) {
				AddIntercropMixedCropButtonCellText = "Add Intercrop/Mixed Crop";
			} else {
				AddIntercropMixedCropButtonCellText = "Add Crop";

			}
		}

		public ICommand AddIntercropMixedCropPressed {
			get {
				return new Command(()=> {
					// Passes index 0 with true as the last argument, where EditPlantingPressed
					// passes the tapped index with false.
					var editListItem = new CropPlantingsListObjectEditItem(cropPlantingsListObject, 0);
					navigationState.navigationCoordinator.DisplayAddEditCropVarietyScreen(editListItem, null, true);
				});
			}
		}

		public ICommand AcceptButtonPressed {
			get {
				return new Command(()=> {
					// CommandHandlerIsRunning ignores a second tap while this handler is still
					// running.
					if(CommandHandlerIsRunning) { return; }
					CommandHandlerIsRunning = true;
					SaveChanges();
					navigationState.navigationCoordinator.Back();
					CommandHandlerIsRunning = false;
				});
			}
		}

		/// <summary>
		/// Stops at the first difference it finds: the planting data first, then the number of
		/// varieties, then each variety compared by position. The same varieties in a different
		/// order therefore count as a change.
		/// </summary>
		public bool hasUnsavedChanges() {
			if(!CropPlantingDB_Manager.DataIsTheSameAs(originalCropPlantingsListObject.cropPlanting, cropPlantingsListObject.cropPlanting)) {
				return true;
			}
			List<CropPlantingVarietyDB> originalCropVarieties = originalCropPlantingsListObject.cropPlantingVarietyList;
			List<CropPlantingVarietyDB> newCropVarieties = cropPlantingsListObject.cropPlantingVarietyList;
			if(originalCropVarieties.Count != newCropVarieties.Count) {
				return true;
			}
			for(int i = 0; i < originalCropVarieties.Count; i++) {
				if(!CropPlantingVarietyDB_Manager.DataIsTheSameAs(originalCropVarieties[i], newCropVarieties[i])) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Copies references from the working copy into the original, so the caller's object now
		/// holds the edited planting, variety list and notes. Nothing here writes to a database.
		/// </summary>
		public void SaveChanges() {
			originalCropPlantingsListObject.cropPlanting = cropPlantingsListObject.cropPlanting;
			originalCropPlantingsListObject.cropPlantingVarietyList = cropPlantingsListObject.cropPlantingVarietyList;
			originalCropPlantingsListObject.notes = cropPlantingsListObject.notes;
		}

		public ICommand EditPlantingPressed {
			get {
				return new Command<object>((object Tag) => {
					//if apropriate for the tag, make the call to dispaly the edit screen
					if(Tag is CropPlantingsListObjectEditItem) {
						CropPlantingsListObjectEditItem editListItem = Tag as CropPlantingsListObjectEditItem;
						navigationState.navigationCoordinator.DisplayAddEditCropVarietyScreen(editListItem, null, false);
					}
				});
			}
		}

		public ICommand DeletePlantingPressed {
			get {
				return new Command<object>(async (object Tag) => {
					if(CommandHandlerIsRunning) { return; }
					CommandHandlerIsRunning = true;
					// Handles only tags built by RefreshData, and uses the stored index to read
					// the name of the variety to show in the prompt.
					if(Tag is CropPlantingsListObjectEditItem) {
						CropPlantingsListObjectEditItem clo = Tag as CropPlantingsListObjectEditItem;
						var editListItem = clo.cropPlantingsListObject;
						bool didDelete = false;
						string cropList = "";
						cropList = editListItem.cropPlantingVarietyList[clo.editListItem].cropVarietyName;

						// The removal callback sits in the slot after null, next to the "Remove
						// it" button text. The "Don't Remove it" button has no callback.
						await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to remove " + cropList, "Don't Remove it", "Remove it", null, () => {
							// Removes every variety in the working copy whose cropVarietyID
							// matches the tapped one, so duplicates of that crop variety all go
							// together.
							var arrayToDelete = cropPlantingsListObject.cropPlantingVarietyList.Where(variety => variety.cropVarietyID == editListItem.cropPlantingVarietyList[clo.editListItem].cropVarietyID).ToList<CropPlantingVarietyDB>();
							if(arrayToDelete != null) {
								foreach(var item in arrayToDelete) {
									didDelete = cropPlantingsListObject.cropPlantingVarietyList.Remove(item);
								}
							}
						});
					}
					// Reached after the prompt's await has completed, so the re-entry guard stays
					// set while the prompt is open.
					CommandHandlerIsRunning = false;
				});
			}
		}

		/// <summary>
		/// Goes home only when the working copy matches the original.
		/// </summary>
		public void HomeButtonPressed() {
			if(!hasUnsavedChanges()) {
				navigationState.navigationCoordinator.Home();
			}
		}

		public void BackButtonPressed() {
			hasUnsavedChanges();
		}

		/// <summary>
		/// Goes back without calling SaveChanges, so the caller's object keeps its earlier state.
		/// </summary>
		public ICommand CancelButtonPressed {
			get {
				return new Command(()=> {
					if(CommandHandlerIsRunning) { return; }
					CommandHandlerIsRunning = true;
					navigationState.navigationCoordinator.Back();
					CommandHandlerIsRunning = false;
				});
			}
		}

	}
	/// <summary>
	/// Carries the crop-planting object the constructor clones and later writes back into.
	/// </summary>
	public class CropPlanting_ViewModel_Args {
		public CropPlantingsListObject cropPlantingsListObject { get; set; }
	}
}
