/*
 * Lets the user pick a crop and then a variety for one crop-planting variety entry, either a new
 * entry or an existing list item, and writes the result back into a CropPlantingsListObject. The
 * constructor takes the original record and works on a shallow clone, so the pickers change only
 * the clone until Accept. Picking happens in two stages: the crop picker's callback only stores
 * the chosen crop id, and the next RefreshData opens the variety picker for that crop. Accept
 * hands both records to CopyInto, passes the original to the optional callback, updates the owning
 * list and navigates back.
 */
using System;
using System.Collections.Generic;

namespace BelroVan {
    public class AddEditCropVariety_ViewModel : ViewModel_Base 
    {	
		/// <summary>
		/// Set only when the args carry an edit item; otherwise this and the other editing fields
		/// stay null.
		/// </summary>
		private CropPlantingsListObjectEditItem cropPlantingsListObjectEditItem = null;
		private CropPlantingsListObject cropPlantingsListObject = null;
		private CropPlantingVarietyDB cropPlantingVarietyDB = null;
		private CropPlantingVarietyDB cropPlantingVarietyDBOriginal = null;
		private CropPlantingVarietyCallback acceptCallback = null;
		/// <summary>
		/// Index into cropPlantingsListObject.cropPlantingVarietyList of the entry being edited; it
		/// is read only in edit mode.
		/// </summary>
		private int editListItem = 0;

		/// <summary>
		/// Crop id still waiting for its variety picker; Guid.Empty's string means nothing is
		/// pending. The crop picker callback sets it and RefreshData consumes it.
		/// </summary>
		private string DisplayCropVarietyScreenNextTimeShown = Guid.Empty.ToString();

		FarmContactDB _FarmContactDB = null;
		public string _UserID = Guid.Empty.ToString();
		public string _FarmContactID = Guid.Empty.ToString();
		public bool isAdd = false;
		public FieldDB fieldDB = null;

    	public FarmDB farmDB = null;
		public int cropYear = 0;

		private AddEditCropVariety_ViewModel_Args args = null;

		/* data bindings */
		public string ScreenTitle
        {
            get {
                if (isAdd) {
                    return ResX.AppResources.AddCrop_Variety;
                }
                else {
                    return ResX.AppResources.EditCrop_Variety;
                }
            }
        }

        private string _cropVariety = "";
        public string CropVariety {
            get {
                return _cropVariety;
            }
            set {
                _cropVariety = value;
                OnPropertyChanged("CropVariety");
            }
        }

        private bool _enableVarietyButton = false;
        public bool EnableVarietyButton {
            get {
                return _enableVarietyButton;
            }
            set {
                _enableVarietyButton = value;
                OnPropertyChanged("EnableVarietyButton");
            }
        }

        public AddEditCropVariety_ViewModel(NavigationState navigationState, AddEditCropVariety_ViewModel_Args _args) : base(navigationState)
        {
        	args = _args;
			
            cropPlantingVarietyDB = null;
            cropPlantingVarietyDBOriginal = null;

			_FarmContactDB = navigationState.theFarmContact;
			_FarmContactID = _FarmContactDB.farmContactID;
			_UserID = navigationState.ClientDeviceUserDB.userid.ToString();

			farmDB = FarmDB_Manager.getFarm(_FarmContactDB.farmID, Global.navigationState.userDatabase);

			if (args != null) {

                if (args.cropPlantingsListObjectEditItem != null) {
                    cropPlantingsListObjectEditItem = args.cropPlantingsListObjectEditItem;
                    cropPlantingsListObject = cropPlantingsListObjectEditItem.cropPlantingsListObject;
                    editListItem = cropPlantingsListObjectEditItem.editListItem;
                    acceptCallback = args.acceptCallback;
                    isAdd = args.isAdd;

                    // In add mode a fresh variety record for the planting comes from
                    // addCropPlantingVariety; in edit mode the record at editListItem is used.
                    // Either way the screen edits a shallow clone, and hasUnsavedChanges compares
                    // that clone against the original.
                    if (isAdd) {
                        cropPlantingVarietyDBOriginal = CropPlantingDB_Manager.addCropPlantingVariety(cropPlantingsListObject.cropPlanting, "", "", 0, "");
                        cropPlantingVarietyDB = CropPlantingVarietyDB_Manager.ShallowClone(cropPlantingVarietyDBOriginal);
                    }
                    else {
                        cropPlantingVarietyDBOriginal = cropPlantingsListObject.cropPlantingVarietyList[editListItem];
                        cropPlantingVarietyDB = CropPlantingVarietyDB_Manager.ShallowClone(cropPlantingVarietyDBOriginal);
                    }
                }
                else {
                    cropPlantingsListObjectEditItem = null;
                    cropPlantingsListObject = null;
                    acceptCallback = null;
                }
            }
        }

		public override void RefreshData()
        {
            // The display text is refreshed from the clone only when a real variety id is set, so
            // a blank or Guid.Empty id leaves CropVariety as it was.
            if (!String.IsNullOrEmpty(cropPlantingVarietyDB.cropVarietyID) && (cropPlantingVarietyDB.cropVarietyID != Guid.Empty.ToString()))
            {
                CropVariety = CropPlantingVarietyDB_Manager.CropAndVarietyString(cropPlantingVarietyDB);
            }

            // The variety button is enabled only once some crop-and-variety text is showing.
            if (String.IsNullOrEmpty(CropVariety)) {
                EnableVarietyButton = false;
            }
            else {
                EnableVarietyButton = true;
            }

            // Runs when the screen refreshes after the crop picker closes. It opens the variety
            // picker for the stored crop, then resets the marker so the next refresh does not
            // reopen it.
            if(DisplayCropVarietyScreenNextTimeShown != Guid.Empty.ToString())
            {
                CropDB cropDB = CropDB_Manager.getCrop(DisplayCropVarietyScreenNextTimeShown);
                DisplayCropVarietyScreen(cropDB);
				DisplayCropVarietyScreenNextTimeShown = Guid.Empty.ToString();
            }
        }

        /// <summary>
        /// Typed text replaces the name and resets the variety id to Guid.Empty's string; empty
        /// text changes nothing.
        /// </summary>
        private void CropVarietyTextChanged(CRCell_TextBox sender, string text)
        {
            if (!String.IsNullOrEmpty(text))
            {
                cropPlantingVarietyDB.cropVarietyID = Guid.Empty.ToString();
                cropPlantingVarietyDB.cropVarietyName = text;
            }
        }

        public System.Windows.Input.ICommand SelectCropButtonPressed
        {
            get
            {
                return new Xamarin.Forms.Command(async () =>
                {	
					// Guards against a second tap starting another picker while this one is being
					// set up.
					if (CommandHandlerIsRunning) return;

					CommandHandlerIsRunning = true;
			
                    List <CropDB> cropDBList = FarmDB_Manager.getCrops(farmDB, Global.navigationState.userDatabase);

                    List<KeyValuePair<string, string>> listOfItems = new List<KeyValuePair<string, string>>();
                    foreach (CropDB cropDB in cropDBList) {
                        listOfItems.Add(new KeyValuePair<string, string>(cropDB.cropID, cropDB.cropName));
                    }

                    // Keys are crop ids and values are crop names. The callback only records the
                    // id, because the variety picker is opened later from RefreshData.
                    navigationState.navigationCoordinator.DisplayPickerScreen(listOfItems, "Select Crop", true, delegate (string Key, string Value) {

						// set this so that after the MultiListPicker is done, it will go display the CropVariety Picker screen
						DisplayCropVarietyScreenNextTimeShown = Key;

                    });

					CommandHandlerIsRunning = false;
                });
            }
        }

        public System.Windows.Input.ICommand SelectCropVarietyButtonPressed
        {
            get
            {
                return new Xamarin.Forms.Command(() =>
                {
                    // Reopens the variety picker for the crop of the currently chosen variety;
                    // nothing happens when no variety id is set or when either lookup returns
                    // null.
                    if (cropPlantingVarietyDB.cropVarietyID != Guid.Empty.ToString())
                    {
                        CropVarietyDB cropVarietyDB = CropVarietyDB_Manager.getCropVariety(cropPlantingVarietyDB.cropVarietyID);
                        if (cropVarietyDB != null)
                        {
                            CropDB cropDB = CropVarietyDB_Manager.Crop(cropVarietyDB);
                            if (cropDB != null)
                            {
                                DisplayCropVarietyScreen(cropDB);
                            }
                        }
                    }
                });
            }
        }

        private void DisplayCropVarietyScreen(CropDB cropDB)
        {
            // Keys are variety ids and values are the combined crop-and-variety strings; the
            // chosen pair is written into the working clone and shown through CropVariety.
            List<CropVarietyDB> cropVarietyDBList = CropDB_Manager.getCropVarieties(cropDB);

            List<KeyValuePair<string, string>> listOfItems = new List<KeyValuePair<string, string>>();
            foreach (CropVarietyDB cropVarietyDB in cropVarietyDBList) {
                listOfItems.Add(new KeyValuePair<string, string>(cropVarietyDB.cropVarietyID, CropVarietyDB_Manager.CropAndVarietyString(cropVarietyDB)));
            }

            navigationState.navigationCoordinator.DisplayPickerScreen(listOfItems, "Select Variety", true, delegate (string Key, string Value)
            {
                cropPlantingVarietyDB.cropVarietyID = Key;
                cropPlantingVarietyDB.cropVarietyName = Value;
                CropVariety = Value;
            });
        }

		public System.Windows.Input.ICommand AcceptButtonPressed {			
			get { return new Xamarin.Forms.Command (() => {				
                // CopyInto is given the working clone first and the original second, and the
                // callback then receives the original.
                CropPlantingVarietyDB_Manager.CopyInto(cropPlantingVarietyDB, cropPlantingVarietyDBOriginal);

                if (acceptCallback != null) {
                    acceptCallback(cropPlantingVarietyDBOriginal);
                }

                // In add mode the working clone is appended to the list. In edit mode the entry at
                // editListItem is removed and the clone appended, so the edited entry moves to the
                // end: with items A, B, C and editListItem 1, the list becomes A, C, B'.
                if (isAdd) {
                    cropPlantingsListObject.cropPlantingVarietyList.Add(cropPlantingVarietyDB);
                }
                else {
                    cropPlantingsListObject.cropPlantingVarietyList.RemoveAt(editListItem);
                    cropPlantingsListObject.cropPlantingVarietyList.Add(cropPlantingVarietyDB);
                }

                navigationState.navigationCoordinator.Back();
			});}
		}

        /// <summary>
        /// True when DataIsTheSameAs reports that the original and the working clone differ.
        /// </summary>
        public bool hasUnsavedChanges()
        {
            if (!CropPlantingVarietyDB_Manager.DataIsTheSameAs(cropPlantingVarietyDBOriginal, cropPlantingVarietyDB))
            {
                return true;
            }

            return false;
        }

		public void HomeButtonPressed()
        {
            // Home is taken only when nothing has been edited; with changes pending the call does
            // nothing.
            if (!hasUnsavedChanges())
            {
                navigationState.navigationCoordinator.Home();
            }
        }

        public void BackButtonPressed()
        {
            hasUnsavedChanges();
        }

		public System.Windows.Input.ICommand CancelButtonPressed
        {			
			get { return new Xamarin.Forms.Command (() => {				
                navigationState.navigationCoordinator.Back();
			});}
		}
	}
	
	/// <summary>
	/// Inputs for the screen: the list object and index to edit, an optional callback run on
	/// Accept, and whether a new entry is being added.
	/// </summary>
	public class AddEditCropVariety_ViewModel_Args 
    {
        public CropPlantingsListObjectEditItem cropPlantingsListObjectEditItem { get; set; }
        public CropPlantingVarietyCallback acceptCallback { get; set; }
        public bool isAdd { get; set; }
	}

}
