/*
 * Lists the farm's crop plantings for a crop year. When one is pressed, it writes that planting's
 * field and varieties into the Map3DObject from the args and then goes back. The caller shares
 * that object, so the selection reaches the caller through it rather than through a return value.
 * RefreshData sets CropYear to the current year when args exist, loads that year's planting stubs,
 * and adds one cell per stub.
 */
using System;
using RenraTec;
using System.Collections.Generic;
using System.Linq;
using RenraTec.Models;
using RenraTec.Helper;
using TimeZoneConverter;
using System.Globalization;
using ImageCircle.Forms.Plugin.Abstractions;

namespace BelroVan
{
    public class SelectMap3DCropPlantings_ViewModel : ViewModel_Base
    {
        private Map3DObject map3DObject;
        private FarmDB _FarmDB;

        public string ScreenTitle
        {
            get { return "Select Crops"; }
        }
        /// <summary>
        /// Starts at the current local year; RefreshData resets it to that year whenever args
        /// exist.
        /// </summary>
        private int CropYear = DateTime.Now.Year;
        public List<CropPlantingDB_Stub> cropPlantingsList = new List<CropPlantingDB_Stub>();
        private bool _IsAdministrator;
        private bool isAdd;
        private SelectMap3DCropPlantings_ViewModel_Args args;

        public SelectMap3DCropPlantings_ViewModel(NavigationState navigationState, SelectMap3DCropPlantings_ViewModel_Args _args) : base(navigationState)
        {
            args = _args;
            _FarmDB = navigationState.theFarm;
        }

        public void HomeButtonPressed()
        {
            navigationState.navigationCoordinator.Home();
        }
        public void BackButtonPressed()
        {
            return;
        }
        public void CellPressed(object tag)
        {
            if (tag is CropPlantingDB_Stub)
            {
                // Fills the shared Map3DObject with the field ID, crop planting ID, variety list
                // and field name of the pressed planting. map3DObject must already be set, which
                // RefreshData does from the args.
                var stub = tag as CropPlantingDB_Stub;
                CropPlantingDB cropPlantingDB = CropPlantingDB_Manager.getCropPlanting(stub.cropPlantingID);
                map3DObject.map3DDB.fieldID = CropPlantingDB_Manager.Field(cropPlantingDB).fieldID; 
                map3DObject.map3DDB.cropPlantingID = cropPlantingDB.cropPlantingID; 
                map3DObject.cropPlantingVarietyList = CropPlantingDB_Manager.CropPlantingVarieties(cropPlantingDB);
                var fieldDB = CropPlantingDB_Manager.Field(cropPlantingDB);
                map3DObject.fieldDB.fieldName = fieldDB.fieldName; 
            }
            // Navigates back whether or not the tag was a planting.
            navigationState.navigationCoordinator.Back();    
        }
        public override void RefreshData()
        {
            bool alternateColor = false;
            if (args != null)
            {
                // Keeps the caller's Map3DObject instance, so changes made in CellPressed are
                // visible to the caller.
                map3DObject = args.map3DObject; ;
                _IsAdministrator = args.IsAdministrator;
                CropYear = DateTime.Now.Year;
            }
            else
            {
                map3DObject = null; ;
                
            }
            CropYearChanged();
            FarmDB farmDB = _FarmDB;
            // Loads the stubs for CropYear using the farm from the constructor's navigation state
            // and the user database from Global.navigationState.
            cropPlantingsList = FarmDB_Manager.CropPlantingStubsForCropYear(farmDB, Global.navigationState.userDatabase, CropYear);
            foreach (CropPlantingDB_Stub stub in cropPlantingsList)
            {
                CRCell_LabelAndTwoValueThreeLine cell = new CRCell_LabelAndTwoValueThreeLine();
                cell.lazyLoader = new CRCell_LazyLoader_CropPlantingListCell(stub.cropPlantingID);
                cell.Tag = stub;
                cell.onCellPressed += CellPressed;
                cell.BGColor = CRCell_Color.LightGrey;
                // Rows alternate starting with light grey: the first row is light grey, the second
                // white, the third light grey, and so on.
                cell.BGColor = alternateColor ? CRCell_Color.White : CRCell_Color.LightGrey;
                cell.ShowAccessory = true;
                _cells.Add(cell);
                alternateColor = !alternateColor;
            }
        }

        private void CropYearButtonPressed(object Tag)
        {
            // Offers the farm's crop years in a picker as invariant-culture strings. A picked
            // value that parses as an integer becomes CropYear, and any other value is ignored.
            List<int> cropYears = FarmDB_Manager.CropYears(_FarmDB, Global.navigationState.userDatabase);
            var cropYearOptions = new List<string>();
            foreach (int year in cropYears)
            {
                cropYearOptions.Add(year.ToString(CultureInfo.InvariantCulture));
            }
            navigationState.navigationCoordinator.DisplayPickerScreen(cropYearOptions, "Crop Year", false, (string Key, string Value) => {
                int newYear = CropYear;
                if (Int32.TryParse(Value, NumberStyles.Any, CultureInfo.InvariantCulture, out newYear))
                {
                    CropYear = newYear;
                    CropYearChanged();
                }
            });
        }
        private void CropYearChanged()
        {
        }
        public void ResetData()
        {
            return;
        }
    }
}
