/*
 * Lists a farm's seed-rate records for one crop year as display cells, and offers commands to add
 * a record, open one, or switch the year. RefreshData rebuilds the shared _cells list from
 * FarmDB_Manager.SeedRates and sorts it by full crop name. It colours a row red when the record's
 * variety is not among the varieties of the plantings held in _CurrentCrops. CropYear is the
 * shared state: the picker callback changes it, then calls CropYearChanged and RefreshData in that
 * order, so the button text and the list both follow the new year.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RenraTec.Helper;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelroVan
{
	public class SeedRateCalcList_ViewModel : ViewModel_Base
    {
		/// <summary>
		/// Replaced on every RefreshData with the records for the current CropYear.
		/// </summary>
		List<FarmSeedRateCalcDB> seedRateList;

        /// <summary>
        /// Plantings for the crop year at construction time that have a non-empty crop and variety
        /// string, de-duplicated with CropPlantingDB_Comparer. It is assigned only in the
        /// constructor and is read by RefreshData to choose each row's colour.
        /// </summary>
        IEnumerable<CropPlantingDB> _CurrentCrops;
        private FarmDB _FarmDB;

        string viewButtonText;
        public string ScreenTitle
        {
            get
            {
                return "Farm Seed Rates";
            }
        }
        public string ViewButtonText { get { return viewButtonText; } set { viewButtonText = value; OnPropertyChanged("ViewButtonText"); } }

        /// <summary>
        /// Starts at the current calendar year and changes only through the crop-year picker
        /// callback.
        /// </summary>
        int CropYear = System.DateTime.Now.Year;


        public SeedRateCalcList_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            _FarmDB = navigationState.theFarm;
            FarmContactDB _FarmContactDB = navigationState.theFarmContact;
            CropYearChanged();
            _CurrentCrops = CurrentCrops();
        }

        /// <summary>
        /// Clears and rebuilds every cell, so calling it twice never duplicates rows.
        /// </summary>
        public override void RefreshData()
        {
			_cells.Clear();

			// Toggled once per record, including red rows, so the stripe pattern keeps alternating
			// across rows that are not current.
			bool shade = false;

			seedRateList = FarmDB_Manager.SeedRates(_FarmDB, CropYear, Global.navigationState.userDatabase);
			// Orders the records by the full crop name from FarmSeedRateCalcDB_Manager, compared
			// with StringLogicalComparer.
			seedRateList.Sort((sr1, sr2) =>
			{
				return StringLogicalComparer.Compare(FarmSeedRateCalcDB_Manager.CropNameFull(sr1), FarmSeedRateCalcDB_Manager.CropNameFull(sr2));
			});
			foreach (FarmSeedRateCalcDB obj in seedRateList)
			{
			    CRCell_LabelAndFourValueFourLine cell = new CRCell_LabelAndFourValueFourLine();

			    cell.ShowAccessory = true;

			    // A record is current when its cropVarietyID matches a variety of any current
			    // planting. For example, if the first planting has varieties A and B and the
			    // record is B, the inner loop stops at B and the outer loop stops right after it.
			    bool current = false;

			    foreach ( var currentCrop in _CurrentCrops)
			    {
			        var varieties = CropPlantingDB_Manager.CropPlantingVarieties(currentCrop);
			        foreach (CropPlantingVarietyDB variety in varieties)
			        {
			            if (obj.cropVarietyID.Equals(variety.cropVarietyID))
			            {
			                current = true;
			                break;
			            }
			        }
			        if (current) break;
			    }

			    if (current)
			    {
			        cell.BGColor = shade ? CRCell_Color.Shaded : CRCell_Color.Unshaded;
			    }
			    else
			    {
			        cell.BGColor = CRCell_Color.Red;
			    }

			    // When no variety name is stored, the title falls back to a crop-and-variety
			    // string built from the variety record looked up by ID.
			    if (String.IsNullOrEmpty(obj.cropVarietyName))
			        cell.title = CropVarietyDB_Manager.CropAndVarietyString(CropVarietyDB_Manager.getCropVariety(obj.cropVarietyID));
			    else
			        cell.title = obj.cropVarietyName;
                cell.value1 = "Seed Lot: " + obj.seedLot;
				cell.value2 = "TKW:" + obj.TKW.ToString() + " " + obj.TKW_Unit + "; " + obj.desiredPlantStand.ToString() + " " + obj.desiredPlantStandUnit;
				cell.value3 = "Germination:" + obj.germinationPct.ToString() + "%; Mortality:" + obj.mortalityPct.ToString() + "%";
				cell.value4 = obj.seedingRate.ToString() + " " + obj.seedingRateUnit + "; " + obj.altSeedingRate.ToString() + " " + obj.altSeedingRateUnit;

				cell.WrapValue1 = true;
                cell.WrapValue2 = true;
                cell.ShowSeparator = false;
				// The record rides on the cell so SeedRatePressed receives it as its parameter.
				cell.Tag = obj;
				_cells.Add(cell);
				shade = !shade;
			}
		}
        /// <summary>
        /// A new Command is built on each get. It creates a blank record tied to the farm and the
        /// selected CropYear, then opens the calculator in add mode.
        /// </summary>
        public ICommand AddSeedRatePressed
        {
            get
            {
                return new Command(() =>
                        {
                            FarmSeedRateCalcDB seedRateDB = new FarmSeedRateCalcDB();
                            seedRateDB.farmID = _FarmDB.farmID;
                            seedRateDB.cropYear = CropYear;
                            navigationState.navigationCoordinator.DisplaySeedRateCalcScreen(seedRateDB, true);
                        });
            }
        }

        public ICommand CropYearButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    // The years are shown as invariant-culture strings, so the callback can parse
                    // them back with the same culture.
                    List<int> cropYearList = FarmDB_Manager.CropYears(_FarmDB, navigationState.userDatabase);
                    List<string> cropYearStrings = new List<string>();
                    foreach (int year in cropYearList)
                    {
                        cropYearStrings.Add(year.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                    navigationState.navigationCoordinator.DisplayPickerScreen(cropYearStrings, "Crop Year", false, (Key, Value) =>
                    {
                        int intVal = CropYear;
                        // If the picked value does not parse, CropYear and the list stay as they
                        // were.
                        if (int.TryParse(Value, NumberStyles.Any, CultureInfo.InvariantCulture, out intVal))
                        {
                            CropYear = intVal;
                            CropYearChanged();
                            RefreshData();
                        }
                    });
                });
            }
        }
        /// <summary>
        /// Keeps the button text in step with CropYear; for 2024 it gives " Crops: 2024 ".
        /// </summary>
        private void CropYearChanged()
        {
            ViewButtonText = " Crops: " + CropYear.ToString() + " ";
        }

        public ICommand SeedRatePressed
        {
            get
            {
                // Tags that are not FarmSeedRateCalcDB records are ignored, and nothing opens.
                return new Command<object>((object Tag) =>
                {
					FarmSeedRateCalcDB farmSeedRateDB = Tag as FarmSeedRateCalcDB;
					if (farmSeedRateDB != null)
					{
						navigationState.navigationCoordinator.DisplaySeedRateCalcScreen(farmSeedRateDB, false);
					}
				});
            }
        }
        /// <summary>
        /// Builds the planting set used for colouring: plantings for CropYear with a non-empty crop
        /// and variety string, de-duplicated by CropPlantingDB_Comparer.
        /// </summary>
        IEnumerable<CropPlantingDB> CurrentCrops()
        {
            return FarmDB_Manager.CropPlantingsForCropYear(_FarmDB, Global.navigationState.userDatabase, CropYear).Where(clo => !String.IsNullOrEmpty(CropPlantingDB_Manager.CropsAndVarietiesPlantedString(clo))).ToList().Distinct(new CropPlantingDB_Comparer());
        }
    }
}
