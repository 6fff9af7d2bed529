/*
 * Lists the farm's active fields that have no planting in the chosen crop year as a checkbox list,
 * so that one crop can be added to several fields at once. The crop is chosen by opening the
 * add-crop-variety screen in add mode with an edit item wrapping _CropPlantingsListObject. That
 * screen's Accept appends the chosen variety to the object's list, and RefreshData then shows that
 * variety's name. Accept here requires at least one checked field and a chosen crop, builds one
 * new planting per checked field from the shared template, and opens the batch planting screen
 * with them. Each RefreshData rebuilds the list from scratch.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Globalization;

using Xamarin.Forms;
using Xamarin.Essentials;

namespace BelroVan
{
    public class BatchCropPlantingSelectFields_ViewModel : ViewModel_Base
    {
		FarmDB _FarmDB = null;
        /// <summary>
        /// Template filled by the crop picker flow; it stays null until the crop button is first
        /// pressed. Only its planting and the first entry of its variety list are used.
        /// </summary>
        public CropPlantingsListObject _CropPlantingsListObject = null;
        /// <summary>
        /// Fields offered for planting in _CropYear; RefreshData rebuilds this list.
        /// </summary>
        public List<FieldAndCropPlantingDB_Stub> fieldAndCropPlantingsList = new List<FieldAndCropPlantingDB_Stub>();
        /// <summary>
        /// Stubs returned by FieldAndCropPlantingStubsForCropYear for _CropYear; any field among
        /// them is left out of the offered list.
        /// </summary>
        public List<FieldAndCropPlantingDB_Stub> fieldsWithExistingCropPlantings = new List<FieldAndCropPlantingDB_Stub>();
        public List<CropPlantingDB_Stub> cropPlantingsList = new List<CropPlantingDB_Stub>();

        /// <summary>
        /// Starts at the current year, but the constructor replaces it with the year from the args.
        /// </summary>
        private int _CropYear = DateTime.Now.Year;

        /* data bindings */
        public string ScreenTitle
        {
            get
            {
                return "Add Crop to Fields";
            }
        }

        private string filterButtonText = "";
        public string FilterButtonText {
            get {
                return filterButtonText;
            }
            set {
                filterButtonText = value;
                OnPropertyChanged("FilterButtonText");
            }
        }

        private string _cropPlantingString = "";
        public string CropPlantingString {
            get {
                return _cropPlantingString;
            }
            set {
                _cropPlantingString = value;
                OnPropertyChanged("CropPlantingString");
            }
        }

        private string _pickMultiFieldString = "";
        public string PickMultiFieldString {
            get {
                return _pickMultiFieldString;
            }
            set {
                _pickMultiFieldString = value;
                OnPropertyChanged("PickMultiFieldString");
            }
        }

        private ObservableCollection<BatchCropPlantingDisplayCell> _displayCells = null;
        public ObservableCollection<BatchCropPlantingDisplayCell> DisplayCells
        {
            get { return _displayCells; }
            set
            {
                _displayCells = value;
                OnPropertyChanged("DisplayCells");
            }
        }

        public BatchCropPlantingSelectFields_ViewModel(NavigationState navigationState, BatchCropPlantingSelectFields_ViewModel_Args args) : base(navigationState)
        {
            // The left button opens the crop-year picker and the right button runs Accept.
            LeftButtonVisible = true;
            RightButtonVisible = true;

            LeftButtonText = "Change Crop Year";
            RightButtonText = ResX.AppResources.ButtonText_Accept;
			
			_FarmDB = navigationState.theFarm;
            _CropYear = args.CropYear;
            DisplayCells = new ObservableCollection<BatchCropPlantingDisplayCell>();
        }

        public override void RefreshData()
        {
            DisplayCells.Clear();
            fieldAndCropPlantingsList.Clear();

            CropPlantingString = ResX.AppResources.SelectCrop;
            // Shows the first chosen variety's name once the crop flow has added one; otherwise it
            // shows the select-crop prompt.
            if ((_CropPlantingsListObject != null) && (_CropPlantingsListObject.cropPlantingVarietyList.Count > 0))
            {
                CropPlantingString = _CropPlantingsListObject.cropPlantingVarietyList[0].cropVarietyName;
            }

            PickMultiFieldString = "Pick Multiple Fields (for " + _CropYear.ToString() + ")";

            bool backgroundIsGrey = true;

            fieldsWithExistingCropPlantings = FarmDB_Manager.FieldAndCropPlantingStubsForCropYear(_FarmDB, Global.navigationState.userDatabase, _CropYear);

            foreach (FieldDB field in FarmDB_Manager.Fields(navigationState.theFarm, navigationState.userDatabase, true))
            {
                // A field is listed only if it is active, not already listed, and absent from
                // fieldsWithExistingCropPlantings.
                if ((field.active) && (!fieldAndCropPlantingsList.Any(t => t.fieldID == field.fieldID)) && (!fieldsWithExistingCropPlantings.Any(s => s.fieldID == field.fieldID)))
                {
                    FieldAndCropPlantingDB_Stub c = new FieldAndCropPlantingDB_Stub();
                    c.fieldID = field.fieldID;
                    c.fieldName = field.fieldName;
                    c.cropYear = _CropYear;
                    fieldAndCropPlantingsList.Add(c);
                }
            }

            // Orders the stubs by the stub type's own comparison.
            fieldAndCropPlantingsList.Sort();

            foreach (FieldAndCropPlantingDB_Stub field in fieldAndCropPlantingsList)
            {
                CRCell_CheckBoxFourLine tempCell = new CRCell_CheckBoxFourLine();

                // The cell loads its text from the field stub. Reload is called now so that the
                // year suffix is in place before the cell is displayed.
                tempCell.lazyLoader = new CRCell_LazyLoader_CropPlantingCheckBoxCell(field);
                tempCell.lazyLoader.Reload(); // we need the value '(for *year*)' to show up in the right way
                tempCell.WrapTitle = true;
                tempCell.WrapValue3 = true;
                // Tag keeps the stub so that createCropPlantingList can find the field behind each
                // checked row.
                tempCell.Tag = field;
                tempCell.ShowSeparator = false;

                BatchCropPlantingDisplayCell tempDisplayCell = new BatchCropPlantingDisplayCell();
                tempDisplayCell.Checked = false;
                tempDisplayCell.DisplayCell = tempCell;
                DisplayCells.Add(tempDisplayCell);

                backgroundIsGrey = !backgroundIsGrey;
            }
        }

        public System.Windows.Input.ICommand RightButtonPressed
        {
            get
            {
                return new Xamarin.Forms.Command(async () =>
                {
					if (CommandHandlerIsRunning) return;

					CommandHandlerIsRunning = true;
			
                    BatchCropPlantingDisplayCell selectedCell = DisplayCells.Where(o => o.Checked).FirstOrDefault();
                    // The checks run in order: first at least one checked field, then a chosen
                    // crop. Plantings are built and the batch screen opened only when both pass.
                    if (!DisplayCells.Any(obj => obj.Checked))
                    {
                        await navigationState.navigationCoordinator.DisplayMessage("Warning", "Please select at least one Field prior to proceeding.", "Ok", "", null, null);
                    }
                    else if ((_CropPlantingsListObject == null) || (_CropPlantingsListObject.cropPlantingVarietyList == null) || (_CropPlantingsListObject.cropPlantingVarietyList.Count <= 0))
                    {
                        await navigationState.navigationCoordinator.DisplayMessage("Warning", "Please select a Crop prior to proceeding.", "Ok", "", null, null);
                    }
                    else 
                    {
                        List<CropPlantingsListObject> cropPlantingsList = createCropPlantingList();
						await navigationState.navigationCoordinator.DisplayBatchCropPlantingScreen(cropPlantingsList);
                    }
					
					CommandHandlerIsRunning = false;
                });
            }
        }

        private List<CropPlantingsListObject> createCropPlantingList()
        {
            List<CropPlantingsListObject> cropPlantingsList = new List<CropPlantingsListObject>();

            foreach (BatchCropPlantingDisplayCell display in DisplayCells)
            {
                // Only checked rows whose Tag is a field stub produce a planting; other rows are
                // skipped.
                if (display.Checked)
                {
                    FieldAndCropPlantingDB_Stub field = display.DisplayCell.Tag as FieldAndCropPlantingDB_Stub;
                    if (field != null)
                    {
                        FieldDB fieldDB = FieldDB_Manager.getField(field.fieldID);

                        // Each field gets its own shallow clone of the template planting, with a
                        // new id, the selected crop year, its own field and farm ids, and acres
                        // defaulting to the field's nominal acres. These acres can be edited on
                        // the next screen.
                        CropPlantingDB cropPlantingDB = CropPlantingDB_Manager.ShallowClone(_CropPlantingsListObject.cropPlanting);
                        cropPlantingDB.cropPlantingID = Guid.NewGuid().ToString();
                        cropPlantingDB.cropYear = _CropYear;
                        cropPlantingDB.fieldID = fieldDB.fieldID;
                        cropPlantingDB.farmID = _FarmDB.farmID;
                        cropPlantingDB.acres = fieldDB.acresNominal;

                        // Only the first variety of the template is copied. It gets a new id and
                        // is linked to the new planting id, so each field's planting owns its own
                        // variety record.
                        CropPlantingVarietyDB cropPlantingVarietyDB = CropPlantingVarietyDB_Manager.ShallowClone(_CropPlantingsListObject.cropPlantingVarietyList[0]);
                        cropPlantingVarietyDB.cropPlantingVarietyID = Guid.NewGuid().ToString();
                        cropPlantingVarietyDB.cropPlantingID = cropPlantingDB.cropPlantingID;

                        List<CropPlantingVarietyDB> cropPlantingVarietyDBs = new List<CropPlantingVarietyDB>();
                        cropPlantingVarietyDBs.Add(cropPlantingVarietyDB);

                        CropPlantingsListObject obj = new CropPlantingsListObject();
                        obj.field = fieldDB;
                        obj.cropPlanting = cropPlantingDB;
                        obj.cropPlantingVarietyList = cropPlantingVarietyDBs;

                        cropPlantingsList.Add(obj);
                    }
                }
            }

            return cropPlantingsList;
        }

        public ICommand PickCropPlantingButtonPressed
        {
            get
            {
                return new Xamarin.Forms.Command(async () =>
                {
					if (CommandHandlerIsRunning) return;

					CommandHandlerIsRunning = true;
			
                    // A fresh template is created on every press, so any crop picked earlier is
                    // dropped. Index 0 is passed, but the add-mode path of the variety screen
                    // never reads it.
                    _CropPlantingsListObject = new CropPlantingsListObject();
                    _CropPlantingsListObject.cropPlanting = new CropPlantingDB();
                    _CropPlantingsListObject.field = new FieldDB();
                    CropPlantingsListObjectEditItem cropPlantingsListObjectEditItem = new CropPlantingsListObjectEditItem(_CropPlantingsListObject, 0);

                    await navigationState.navigationCoordinator.DisplayAddEditCropVarietyScreen(cropPlantingsListObjectEditItem, null, true);

					CommandHandlerIsRunning = false;
                });
            }
        }

        public ICommand CheckAllButtonPressed
        {
            get
            {
                return new Xamarin.Forms.Command(() =>
                {
					if (CommandHandlerIsRunning) return;

					CommandHandlerIsRunning = true;
			
                    // Marks every row as checked; CheckNoneButtonPressed below clears every row.
                    foreach (BatchCropPlantingDisplayCell cell in DisplayCells)
                    {
                        cell.Checked = true;
                    }

					CommandHandlerIsRunning = false;
                });
            }
        }

        public ICommand CheckNoneButtonPressed
        {
            get
            {
                return new Xamarin.Forms.Command(() =>
                {
                    foreach (BatchCropPlantingDisplayCell cell in DisplayCells)
                    {
                        cell.Checked = false;
                    }
                });
            }
        }

        public System.Windows.Input.ICommand LeftButtonPressed
        {
            get {
                return new Xamarin.Forms.Command(async () =>
                {
					if (CommandHandlerIsRunning) return;

					CommandHandlerIsRunning = true;
			
                    // The current year and the next year are inserted at the front when missing,
                    // next year last so it ends up first. With stored years Y-2 and Y-3 and
                    // current year Y, the picker shows Y+1, Y, Y-2, Y-3.
                    List <int> yearsList = FarmDB_Manager.CropYears(_FarmDB, Global.navigationState.userDatabase);
                    if (!yearsList.Contains(DateTime.Now.Year))
                    {
                        yearsList.Insert(0, DateTime.Now.Year);
                    }
                    if (!yearsList.Contains(DateTime.Now.Year + 1))
                    {
                        yearsList.Insert(0, DateTime.Now.Year + 1);
                    }

                    List<string> years = new List<string>();
                    foreach (int year in yearsList)
                    {
                        years.Add(year.ToString(CultureInfo.InvariantCulture));
                    }

                    await navigationState.navigationCoordinator.DisplayPickerScreen(years, "Crop Year", true, delegate (string Key, string Value)
                    {
                        int cropYear = _CropYear;
                        // A value that does not parse leaves _CropYear unchanged.
                        if (Int32.TryParse(Value, NumberStyles.Any, CultureInfo.InvariantCulture, out cropYear)) {
                            _CropYear = cropYear;
                            // Only the filter label changes here; the field list and the
                            // multiple-fields text follow the new year the next time RefreshData
                            // runs.
                            CropYearChanged();
                        }
                    });

					CommandHandlerIsRunning = false;
                });
            }
        }

        private void CropYearChanged()
        {
            FilterButtonText = " Crops: " + _CropYear.ToString();
        }
    }

    /// <summary>
    /// Row model that pairs a checkbox cell with its checked state; Accept and
    /// createCropPlantingList both read Checked.
    /// </summary>
    public class BatchCropPlantingDisplayCell : INotifyPropertyChanged
    {
        public bool Checked { get; set; }
        public CRCell_CheckBoxFourLine _xCell = null;
        public CRCell_CheckBoxFourLine DisplayCell
        {
            get { return _xCell; }
            set
            {
                _xCell = value;
                OnPropertyChanged("DisplayCell");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// Carries the crop year the screen starts with.
    /// </summary>
    public class BatchCropPlantingSelectFields_ViewModel_Args
    {
        public int CropYear { get; set; }
    }
}
