/*
 * Shows one editable acres row for each crop planting that the field-selection screen prepared,
 * and saves them all once the user confirms. AcresTextChanged writes parsed acres straight into
 * each planting. Accept refuses to continue while any planting is still at zero acres; the
 * confirmed path saves each planting with its varieties before leaving the page. Also defines
 * CropPlantingsListObject, which bundles a planting, its variety list, its field and its notes,
 * and the edit-item wrapper that the crop variety screen uses to point at one variety in that
 * list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Input;
using System.Globalization;

using Xamarin.Forms;
using Xamarin.Essentials;

namespace BelroVan
{
    public class BatchCropPlanting_ViewModel : ViewModel_Base
    {
        List <CropPlantingsListObject> _CropPlantings = null;
		FarmContactDB farmContact;

        public string ScreenTitle
        {
            get
            {
                return "Add Crop to Fields";
            }
        }

        CRCell_SectionHeader fieldcropheader;
        CRCell_TextBoxAndLabelTwoLine cropPlantingCell;

		private string _fieldCropHeader = "";
        public string FieldCropHeader {
            get {
                return _fieldCropHeader;
            }
            set {
                _fieldCropHeader = value;
                OnPropertyChanged("FieldCropHeader");
            }
        }

        string _FarmContactID = "";
        private int _CropYear = DateTime.Now.Year;
        private string cropPlantingVarietyString = "";

        public BatchCropPlanting_ViewModel(NavigationState navigationState, BatchCropPlanting_Args args) : base(navigationState)
        {
            _FarmContactID = navigationState.theFarmContact.farmContactID;
			farmContact = navigationState.theFarmContact;
            _CropPlantings = args.cropPlantings;
            
            // The header text and crop year come from the first planting's first variety, so the
            // list must hold at least one planting with at least one variety. A crop year of 0
            // falls back to the current year.
            cropPlantingVarietyString = CropPlantingVarietyDB_Manager.CropAndVarietyString(_CropPlantings[0].cropPlantingVarietyList[0]);
            int cropYear = _CropPlantings[0].cropPlanting.cropYear;
            _CropYear = (cropYear != 0) ? cropYear : DateTime.Now.Year;
        }
        
        public override void RefreshData()
        {
            RecreateCells();
        }

        private void RecreateCells()
        {
            bool backgroundIsGrey = false;

            // _cells is cleared first, so each refresh rebuilds every row instead of adding
            // duplicates.
            _cells.Clear();
            
            FieldCropHeader = "Crop: " + cropPlantingVarietyString;

            foreach (CropPlantingsListObject cropPlantingsListObject in _CropPlantings)
            {
                cropPlantingCell = new CRCell_TextBoxAndLabelTwoLine();
                cropPlantingCell.TextBoxType = CRCell_TextBoxType.Decimal;
                // Acres are shown with at most one decimal place in invariant culture, for example
                // 40 as "40" and 12.5 as "12.5".
                cropPlantingCell.Text = cropPlantingsListObject.cropPlanting.acres.ToString("0.#", CultureInfo.InvariantCulture);
                cropPlantingCell.Label1 = cropPlantingsListObject.field.fieldName;
                cropPlantingCell.Label2 = " of " + cropPlantingsListObject.field.acresNominal.ToString() + " available acres\n ";
                cropPlantingCell.BGColor = CRCell_Color.LightGrey;
                cropPlantingCell.ShowSeparator = true;
                // Tag carries the list object so that AcresTextChanged knows which planting to
                // update.
                cropPlantingCell.Tag = cropPlantingsListObject;
                cropPlantingCell.onTextChanged += new CRCell_TextChangedOnListItem_ClickedEvent(AcresTextChanged);
                // This later BGColor assignment replaces the earlier one, so rows alternate
                // between light grey and transparent, starting with light grey.
                cropPlantingCell.BGColor = backgroundIsGrey ? CRCell_Color.Transparent : CRCell_Color.LightGrey;
                _cells.Add(cropPlantingCell);

                backgroundIsGrey = !backgroundIsGrey;
            }
        }

        private void AcresTextChanged(Object Tag, string text)
        {
            if (Tag is CropPlantingsListObject)
            {
                CropPlantingsListObject obj = Tag as CropPlantingsListObject;

                double acres = 0;
                // Parsed with NumberStyles.Any in invariant culture, so "1,200" gives 1200; text
                // that fails to parse leaves the stored acres unchanged.
                if (Double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out acres))
                {
                    obj.cropPlanting.acres = acres;
                }
            }
        }

		public System.Windows.Input.ICommand CancelButtonPressed {			
			get { 
                return new Xamarin.Forms.Command(() => {     
                    navigationState.navigationCoordinator.Back();
                });
            }
		}

		public System.Windows.Input.ICommand AcceptButtonPressed {			
			get {
                return new Xamarin.Forms.Command(async () => {
                    bool missingAcres = false;
                    string message = "Please add acreage for field(s): ";
                    int iterator = 0;
                    // Collects every planting still at exactly zero acres into one message; for
                    // example, fields North and East give "Please add acreage for field(s): North,
                    // East".
                    foreach (CropPlantingsListObject cropPlantingsListObject in _CropPlantings) {
                        if (cropPlantingsListObject.cropPlanting.acres == 0.0) {
                            missingAcres = true;
                            if (iterator > 0) {
                                message += ", ";
                            }
                            message += cropPlantingsListObject.field.fieldName;
                            iterator++;
                        }
                    }

                    if (missingAcres) {
                        await navigationState.navigationCoordinator.DisplayMessage("Warning", message, "Ok", "", null, null);
                    }
                    else {
                        // Saving and leaving the page happen only inside the callback passed to
                        // the confirmation message, and SaveFieldCropPlantings writes every
                        // planting before the page is popped.
                        await navigationState.navigationCoordinator.DisplayMessage("Warning", "You are about to add a crop to " + _CropPlantings.Count.ToString() + " fields.", "Cancel", "Continue", null, delegate {
                            SaveFieldCropPlantings();
                            navigationState.navigationCoordinator.RemoveXPagesAndPop(1);
                        });
                    }
                });
			}
		}
		
		public void SaveFieldCropPlantings() {
			foreach (CropPlantingsListObject cropPlantingsListObject in _CropPlantings) {
				CropPlantingDB cropPlantingDB = cropPlantingsListObject.cropPlanting;
				CropPlantingDB_Manager.Save (cropPlantingDB);

                List<CropPlantingVarietyDB> cropVarietyDBs = cropPlantingsListObject.cropPlantingVarietyList;
                // Stored varieties of this planting that are no longer in the in-memory list,
                // matched by cropPlantingVarietyID, are deleted before the in-memory ones are
                // saved.
                foreach (CropPlantingVarietyDB savedCropPlantingVariety in CropPlantingDB_Manager.CropPlantingVarieties(cropPlantingDB))
                {
                    if (cropVarietyDBs.FirstOrDefault(c => c.cropPlantingVarietyID == savedCropPlantingVariety.cropPlantingVarietyID) == null)
                    {
                        CropPlantingVarietyDB_Manager.Delete(savedCropPlantingVariety);
                    }
                }

                foreach (CropPlantingVarietyDB cropVarietyCropPlantingVariety in cropVarietyDBs)
                {
                    // The variety name is refreshed before each save.
                    CropPlantingVarietyDB_Manager.updateCropPlantingVarietyName(cropVarietyCropPlantingVariety);
                    CropPlantingVarietyDB_Manager.Save(cropVarietyCropPlantingVariety);
                }
            }
        }

        public override System.Windows.Input.ICommand HomeButtonClicked
        {
            get
            {
                return new Xamarin.Forms.Command(() =>
                {
                    // Going home happens only through the confirmation callback.
                    navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go home without creating jobs?", "Don't Go Home", "Go Home", null, async () => { await navigationState.navigationCoordinator.Home(); });
                });
            }
        }

        public void BackButtonPressed()
        {
            // As with Home, going back happens only from the confirmation callback.
            navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go back without creating jobs?", "Don't Go Back", "Go Back", null, delegate {
                navigationState.navigationCoordinator.Back();
            });
        }
		
		private void PickCropPlantingButtonPressed(Object Tag) {
			
		}
	}

    public class BatchCropPlanting_Args
    {
        public List<CropPlantingsListObject> cropPlantings { get; set; }
    }

    public class CropPlantingsListObject
    {
        public CropPlantingDB cropPlanting;
        public List<CropPlantingVarietyDB> cropPlantingVarietyList;
        public FieldDB field;
        public string notes;

        /// <summary>
        /// The planting and the variety list start non-null; field stays null until the caller sets
        /// it.
        /// </summary>
        public CropPlantingsListObject()
        {
            cropPlanting = new CropPlantingDB();
            cropPlantingVarietyList = new List<CropPlantingVarietyDB>();
            notes = "";
        }

        /// <summary>
        /// Produces a new planting and new variety records by shallow-cloning each one, while field
        /// points to the same FieldDB and notes is the same string.
        /// </summary>
        public CropPlantingsListObject Clone()
        {
            CropPlantingsListObject newObject = new CropPlantingsListObject();
            newObject.cropPlanting = CropPlantingDB_Manager.ShallowClone(cropPlanting);
            newObject.notes = notes;
            newObject.field = field;

            foreach (CropPlantingVarietyDB cropPlantingVariety in cropPlantingVarietyList) {
                CropPlantingVarietyDB newCropPlantingVariety = CropPlantingVarietyDB_Manager.ShallowClone(cropPlantingVariety);
                newObject.cropPlantingVarietyList.Add(newCropPlantingVariety);
            }

            return newObject;
        }
    }

    /// <summary>
    /// Points at one entry of a list object's variety list by index; the crop variety screen uses
    /// it to know which entry it is editing.
    /// </summary>
    public class CropPlantingsListObjectEditItem
    {
        public CropPlantingsListObject cropPlantingsListObject;
        public int editListItem;

        public CropPlantingsListObjectEditItem(CropPlantingsListObject cropPlantingListObject, int editListItem) {
            this.cropPlantingsListObject = cropPlantingListObject;
            this.editListItem = editListItem;
        }
    }
}
