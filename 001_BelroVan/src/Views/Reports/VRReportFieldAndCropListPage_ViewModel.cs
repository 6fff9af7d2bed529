/*
 * Builds the list of fields and their crops for one crop year and lets the user pick a field or
 * switch to another year. Setting CropYear updates the title and rebuilds _cells from the farm
 * database, and administrators also get rows for active fields that have no crop records. Pressing
 * a cell finds the matching field and passes the farm, the field and the year to the callback
 * given at construction. The year picker offers the stored crop years plus the current and next
 * year, and writes the choice back through CropYear, which reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using Xamarin.Forms;

namespace BelroVan.Views.Reports
{
    public class VRReportFieldAndCropListPage_ViewModel : ViewModel_Base
    {
        private string _screenTitle;
        public string ScreenTitle
        {
            get { return (_screenTitle); }
            set { _screenTitle = value; OnPropertyChanged("ScreenTitle"); }
        }
        private int _cropYear;
        public int CropYear
        {
            get { return (_cropYear); }
            set
            {
                // The setter reloads as soon as the value changes, so assigning CropYear from the
                // picker refreshes the list; for 2024 the title becomes "Crops 2024".
                _cropYear = value;
                ScreenTitle = "Crops " + CropYear.ToString();
                LoadDataForCropYear();
                OnPropertyChanged("CropYear");
            }
        }


        private VRReportFieldSelectedEvent fieldSelectedCallback;

        public VRReportFieldAndCropListPage_ViewModel(NavigationState navigationState, VRReportFieldSelectedEvent _callback) : base(navigationState)
        {
            fieldSelectedCallback = _callback;

            CropYear = DateTime.Now.Year;

            LoadDataForCropYear();
        }
        private void LoadDataForCropYear()
        {
            // Cleared first so each reload replaces the rows instead of adding to them.
            _cells.Clear();

            List<FieldAndCropPlantingDB_Stub> stubs = FarmDB_Manager.FieldAndCropPlantingStubsForCropYear(navigationState.theFarm, Global.navigationState.userDatabase, CropYear);

            // If admin user then add stubs for any active field that has no crop records.
            if (IsAdministrator)
            {
                foreach (FieldDB field in FarmDB_Manager.Fields(Global.navigationState.theFarm, Global.navigationState.userDatabase, true))
                {
                    // A stub is added only when no existing stub has the same field ID, so a field
                    // with plantings is never listed twice; the new stub leaves its planting ID
                    // and acres at their defaults.
                    if (field.active&&(!stubs.Any(t => t.fieldID == field.fieldID)))
                    {
                        FieldAndCropPlantingDB_Stub stub = new FieldAndCropPlantingDB_Stub();

                        stub.fieldID = field.fieldID;
                        stub.fieldName = field.fieldName;
                        stub.cropYear = CropYear;

                        stubs.Add(stub);
                    }
                }

            }
            
            // Sorting after the admin rows are added places them among the other rows instead of
            // at the end, using the stub type's own comparison.
            stubs.Sort();

            foreach (FieldAndCropPlantingDB_Stub stub in stubs)
            {
                CRCell_LabelAndFourValueFourLine cell = new CRCell_LabelAndFourValueFourLine();

                CropPlantingDB cropPlanting = CropPlantingDB_Manager.getCropPlanting(stub.cropPlantingID);

                cell.title = stub.fieldName;
                cell.value1 = stub.acres.ToString() + " acres";
                // Admin-added rows have no planting, so this lookup finds none and they show "No
                // crops available".
                cell.value2 = (cropPlanting == null ? "No crops available" : CropPlantingDB_Manager.CropNames(cropPlanting));
                // The stub is kept as the tag because CellPressed only acts when it is handed a
                // FieldAndCropPlantingDB_Stub.
                cell.Tag = stub;
                cell.ShowAccessory = true;
                cell.ShowSeparator = true;

                _cells.Add(cell);
            }
        }
        public ICommand CellPressed
        {
            get
            {
                return (new Command<object>((tag) =>
                {
                    if (tag is FieldAndCropPlantingDB_Stub)
                    {
                        FieldDB field = null;
                        FieldAndCropPlantingDB_Stub stub = tag as FieldAndCropPlantingDB_Stub;

                        CropPlantingDB cropPlantingDB = CropPlantingDB_Manager.getCropPlanting(stub.cropPlantingID);

                        // The planting's field ID is preferred; rows without a planting fall back
                        // to the field ID stored on the stub.
                        if (cropPlantingDB!=null)
                        {
                            field = FieldDB_Manager.getField(cropPlantingDB.fieldID);
                        }
                        else
                        {
                            field = FieldDB_Manager.getField(stub.fieldID);
                        }

                        fieldSelectedCallback?.Invoke(navigationState.theFarm, field, CropYear);
                    }
                }));
            }
        }
        public ICommand ChangeCropYearPressed
        {
            get
            {
                return (new Command(async()=>
                {
                    List<int> cropYears = FarmDB_Manager.CropYears(navigationState.theFarm, Global.navigationState.userDatabase);

                    // Both inserts go to the front, so with stored years [2022, 2021] in 2024 the
                    // picker shows [2025, 2024, 2022, 2021].
                    if (!cropYears.Contains(DateTime.Now.Year))
                    {
                        cropYears.Insert(0, DateTime.Now.Year);
                    }

                    if (!cropYears.Contains(DateTime.Now.Year+1))
                    {
                        cropYears.Insert(0, DateTime.Now.Year + 1);
                    }

                    List<string> items = new List<string>();

                    foreach (int year in cropYears)
                    {
                        // Invariant culture here matches the parse below, so each picked item
                        // converts back to the same year.
                        items.Add(year.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }

                    await navigationState.navigationCoordinator.DisplayPickerScreen(items, "Crop Year", true, (Key,Value)=>
                    {
                        int newValue = CropYear;

                        // CropYear changes only when the picked text parses as an integer;
                        // otherwise the year and list stay as they were.
                        if (int.TryParse(Value,System.Globalization.NumberStyles.Any,System.Globalization.CultureInfo.InvariantCulture,out newValue))
                        {
                            CropYear = newValue;
                        }

                    });
                    
                }));
            }
        }
    }
}
