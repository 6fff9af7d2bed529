/*
 * Edits one seed-rate record through string properties bound to a form. The constructor works on a
 * clone of the incoming record and keeps the incoming record as the original for change detection.
 * RefreshData copies the record into the strings while inhibitEvents is set. Afterwards, changes
 * to TKW, plant stand, unit, germination or mortality run CalculateSeedRate, which writes every
 * string back through setUserValues and recomputes SeedingRate. Accept validates in a fixed order
 * and saves only when the working copy differs from the original. Delete asks for confirmation
 * first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using RenraTec.Models.Seeding;
using Xamarin.Forms;

namespace BelroVan
{
	public class SeedRateCalc_ViewModel : ViewModel_Base
    {
        private UserDatabase _UserDatabase;
	    private FarmDB _FarmDB;

        bool isAdd;
		int _CropYear;
		FarmSeedRateCalcDB farmSeedRateDB;
        /// <summary>
        /// When editing, this is the record passed in args. For a new record it is a clone of the
        /// blank record taken before farmID and cropYear are set.
        /// </summary>
        FarmSeedRateCalcDB originalFarmSeedRateDB;

        /// <summary>
        /// When the record has no variety name, RefreshData uses the first variety in this object's
        /// list as the display name.
        /// </summary>
        public CropPlantingsListObject _CropPlantingsListObject;

        /// <summary>
        /// Set while RefreshData loads the properties. Without it, setting TKW on the first load
        /// would run setUserValues, which writes the still-null DesiredPlantStand into the record
        /// as 0.0 before the next line reads the real plant stand.
        /// </summary>
        bool inhibitEvents = false;

		string cropPlantingString;
        string calculatedSeedRateHeading;
        string alternateSeedRateHeading;

        bool _showDeleteButton;

        string _seedLot;
        string _tkw;
        string _desiredPlantStand;
        string _selectedPlantStandUnit;
        string _germination;
        string _seedingRate;
        string _altseedingRate;
        string _mortality;
        ObservableCollection<string> _plantStandUnits = new ObservableCollection<string>();

		SeedRateCalc_Args args;

        public string ScreenTitle
        {
            get
            {
                // Follows isAdd, which is fixed in the constructor.
                return isAdd ? "Add Seed Rate" : "Edit Seed Rate";
            }
        }

        public string CropPlantingString
        {
        	get { return cropPlantingString; }
        	set { cropPlantingString = value; OnPropertyChanged("CropPlantingString"); }
        }
        public string CalculatedSeedRateHeading
        {
            get { return calculatedSeedRateHeading; }
            set { calculatedSeedRateHeading = value; OnPropertyChanged("CalculatedSeedRateHeading"); }
        }
        public string AlternateSeedRateHeading
        {
            get { return alternateSeedRateHeading; }
            set { alternateSeedRateHeading = value; OnPropertyChanged("AlternateSeedRateHeading"); }
        }
        public bool ShowDeleteButton
        {
            get { return _showDeleteButton; }
            set { _showDeleteButton = value; OnPropertyChanged("ShowDeleteButton"); }
        }
        public string SeedLot
        {
            get { return _seedLot; }
            set { _seedLot = value; OnPropertyChanged("SeedLot"); }
        }
		public string TKW
		{
			get { return _tkw; }
			// The field is assigned before VariableValueChanged, so the recalculation parses the
			// new text.
			set { _tkw = value; VariableValueChanged(); OnPropertyChanged("TKW"); }
		}
		public string DesiredPlantStand
		{
			get { return _desiredPlantStand; }
			set { _desiredPlantStand = value; VariableValueChanged(); OnPropertyChanged("DesiredPlantStand"); }
        }
		public string SelectedPlantStandUnit
        {
            get { return _selectedPlantStandUnit; }
            set { _selectedPlantStandUnit = value; VariableValueChanged(); OnPropertyChanged("SelectedPlantStandUnit"); }
        }
        public string Germination
		{
			get { return _germination; }
			set { _germination = value; VariableValueChanged(); OnPropertyChanged("Germination"); }
		}

		/// <summary>
		/// Unlike the input properties, setting this does not recalculate, so CalculateSeedRate can
		/// assign it without calling itself again.
		/// </summary>
		public string SeedingRate
		{
            get { return _seedingRate; }
            set { _seedingRate = value; OnPropertyChanged("SeedingRate"); }
		}

		public string AltSeedingRate
		{
			get { return _altseedingRate; }
			set { _altseedingRate = value; OnPropertyChanged("AltSeedingRate"); }
		}
		public string Mortality
		{
			get { return _mortality; }
			set { _mortality = value; VariableValueChanged(); OnPropertyChanged("Mortality"); }
		}

		public ObservableCollection<string> PlantStandUnits
		{
			get { return _plantStandUnits; }
			set { _plantStandUnits = value; OnPropertyChanged("PlantStandUnits"); }
		}

		public SeedRateCalc_ViewModel(NavigationState navigationState, SeedRateCalc_Args _args) : base(navigationState)
        {
			args = _args;
            _UserDatabase = navigationState.userDatabase;
            _FarmDB = navigationState.theFarm;

            // The lowercase strings here match the unit that RefreshData lowercases and the
            // "plants/acre" test in CalculateSeedRate.
            PlantStandUnits.Add("plants/ft2");
			PlantStandUnits.Add("plants/acre");
	
			// An incoming record is cloned, so edits touch only farmSeedRateDB until Accept saves.
			// The crop year comes from the record, not from args.cropYear.
			if (args.seedRateDB != null)
			{
				farmSeedRateDB = FarmSeedRateCalcDB_Manager.Clone(args.seedRateDB);//Just in case the user decides to cancel, this allows us to see if things have changed.
                originalFarmSeedRateDB = args.seedRateDB;
				isAdd = args.isAdd;
				_CropYear = farmSeedRateDB.cropYear;
			}
			else
			{
                // With no record given, the screen is always in add mode for the current calendar
                // year.
                farmSeedRateDB = new FarmSeedRateCalcDB();
                originalFarmSeedRateDB = FarmSeedRateCalcDB_Manager.Clone(farmSeedRateDB);
                farmSeedRateDB.farmID = _FarmDB.farmID;
                farmSeedRateDB.cropYear = DateTime.Now.Year;
                isAdd = true;
                _CropYear = DateTime.Now.Year;
			}

			// The delete button appears only for an existing record.
			if (!isAdd)
			{
                ShowDeleteButton = true;
			}

			RefreshData();
        }
        
        public override void RefreshData()
        {
            inhibitEvents = true;
            // The display name comes first from the stored variety name, then from the first
            // listed planting variety, and last from a lookup by cropVarietyID.
            if (!String.IsNullOrEmpty(farmSeedRateDB.cropVarietyName))
            {
                CropPlantingString = farmSeedRateDB.cropVarietyName;
            }
            else if (_CropPlantingsListObject != null && _CropPlantingsListObject.cropPlantingVarietyList.Count > 0)
            {
                CropPlantingString = _CropPlantingsListObject.cropPlantingVarietyList[0].cropVarietyName;
            }
            else
            {
                CropPlantingString = CropVarietyDB_Manager.CropAndVarietyString(CropVarietyDB_Manager.getCropVariety(farmSeedRateDB.cropVarietyID));
            }
            SeedLot = farmSeedRateDB.seedLot;
			TKW = farmSeedRateDB.TKW.ToString(CultureInfo.InvariantCulture);
			DesiredPlantStand = farmSeedRateDB.desiredPlantStand.ToString(CultureInfo.InvariantCulture);
			// Lowercasing lets a stored unit such as "Plants/Acre" match an entry in
			// PlantStandUnits.
			SelectedPlantStandUnit = farmSeedRateDB.desiredPlantStandUnit.ToLower( CultureInfo.InvariantCulture );
            Germination = farmSeedRateDB.germinationPct.ToString(CultureInfo.InvariantCulture);
			Mortality = farmSeedRateDB.mortalityPct.ToString(CultureInfo.InvariantCulture);
            CalculatedSeedRateHeading = "Calculated Seed Rate (" + farmSeedRateDB.seedingRateUnit + ")";
			// "0.##" keeps at most two decimals: 12.345 shows as "12.35" and 12.0 as "12".
			SeedingRate = farmSeedRateDB.seedingRate.ToString("0.##", CultureInfo.InvariantCulture);
            AlternateSeedRateHeading = "Alternate Seed Rate (" + farmSeedRateDB.altSeedingRateUnit + ")";
			AltSeedingRate = farmSeedRateDB.altSeedingRate.ToString(CultureInfo.InvariantCulture);
            inhibitEvents = false;
        }

        /// <summary>
        /// Copies every form string into the working record. An empty string becomes 0.0 and an
        /// empty unit becomes "plants/ft2". A non-empty value must parse under invariant culture,
        /// or Double.Parse throws.
        /// </summary>
        private void setUserValues()
        {
            farmSeedRateDB.seedLot = SeedLot;
            farmSeedRateDB.TKW = String.IsNullOrEmpty(TKW) ? 0.0 : Double.Parse(TKW, CultureInfo.InvariantCulture);
            farmSeedRateDB.desiredPlantStand = String.IsNullOrEmpty(DesiredPlantStand) ? 0.0 : Double.Parse(DesiredPlantStand, CultureInfo.InvariantCulture);
            farmSeedRateDB.desiredPlantStandUnit = String.IsNullOrEmpty(SelectedPlantStandUnit) ? "plants/ft2" : SelectedPlantStandUnit;
			farmSeedRateDB.germinationPct = String.IsNullOrEmpty(Germination) ? 0.0 : Double.Parse(Germination, CultureInfo.InvariantCulture);
            farmSeedRateDB.mortalityPct = String.IsNullOrEmpty(Mortality) ? 0.0 : Double.Parse(Mortality, CultureInfo.InvariantCulture);
            farmSeedRateDB.seedingRate = String.IsNullOrEmpty(SeedingRate) ? 0.0 : Double.Parse(SeedingRate, CultureInfo.InvariantCulture);
            farmSeedRateDB.altSeedingRate = String.IsNullOrEmpty(AltSeedingRate) ? 0.0 : Double.Parse(AltSeedingRate, CultureInfo.InvariantCulture);
        }

		public ICommand CropSelectorPressed
		{
			get
			{
				return new Command(() =>
				{
				    // Offers one picker entry per variety of each distinct planting for the
				    // record's crop year, keyed by cropVarietyID. The pick sets the ID, the stored
				    // name and the shown name together.
				    var cropPlantings = FarmDB_Manager.CropPlantingsForCropYear(_FarmDB, Global.navigationState.userDatabase, _CropYear);

				    var valueList =
				        (from cropPlanting in
				            cropPlantings.Where(
				                clo => !String.IsNullOrEmpty(CropPlantingDB_Manager.CropsAndVarietiesPlantedString(clo))).ToList()
				                .Distinct(new CropPlantingDB_Comparer())
				            from variety in CropPlantingDB_Manager.CropPlantingVarieties(cropPlanting)
				            select new KeyValuePair<string, string>(variety.cropVarietyID, variety.cropVarietyName)).ToList();
				    navigationState.navigationCoordinator.DisplayPickerScreen(valueList,
				        "Select Crop", true, (Key, Value) =>
                        {
                            CropPlantingString = Value;
                            farmSeedRateDB.cropVarietyID = Key;

                            farmSeedRateDB.cropVarietyName = Value;
                        });
				});
			}
		}
		/// <summary>
		/// Recalculates only after loading has finished (inhibitEvents false).
		/// </summary>
		private void VariableValueChanged()
        {
            if (!inhibitEvents)
            {
                CalculateSeedRate();
            }
        }

        /// <summary>
        /// Runs setUserValues first, so the calculator sees the current text of every input.
        /// Per-acre rates keep up to eight decimals, for example 0.123456789 shows as "0.12345679",
        /// where "0.##" would show "0.12". The next setUserValues parses the rounded text back into
        /// seedingRate.
        /// </summary>
        private void CalculateSeedRate()
        {
            setUserValues();
            
            farmSeedRateDB.seedingRate = SeedingRateCalculator_Helper.CalculateSeedingRate(farmSeedRateDB.TKW, farmSeedRateDB.desiredPlantStand, farmSeedRateDB.desiredPlantStandUnit, farmSeedRateDB.germinationPct, farmSeedRateDB.mortalityPct);
            if(farmSeedRateDB.desiredPlantStandUnit == "plants/acre")
            {
                this.SeedingRate = farmSeedRateDB.seedingRate.ToString("0.########", CultureInfo.InvariantCulture);
            }
            else
            {
                this.SeedingRate = farmSeedRateDB.seedingRate.ToString("0.##", CultureInfo.InvariantCulture);
            }
            
        }
        public ICommand DeleteButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    // The record is deleted and the screen goes back only inside the callback
                    // passed last, so choosing the other button leaves the record in place.
                    await navigationState.navigationCoordinator.DisplayMessage(
                        "Warning",
                        "Are you sure you want to delete seed rate: " + farmSeedRateDB.cropVarietyName + " (" + farmSeedRateDB.seedLot + ")",
                        "Don't Remove it",
                        "Remove it", null, () =>
                        {
                            FarmSeedRateCalcDB_Manager.Delete(farmSeedRateDB, _UserDatabase);
                            navigationState.navigationCoordinator.Back();
                        });
                });
            }
        }

        public ICommand CancelButtonPressed
		{
			get
			{
				return new Command(() =>
				{
					//don't save farmSeedRateDB
					navigationState.navigationCoordinator.Back();
				});
			}
		}

		public ICommand AcceptButtonPressed
		{
			get
			{
				return new Command(async () =>
				{
					// Copies the form values first, so each check below sees what the user typed.
					setUserValues();

                    // A variety ID equal to the empty Guid string counts as no crop chosen.
                    if (farmSeedRateDB.cropVarietyID == Guid.Empty.ToString())
                    {
                        await navigationState.navigationCoordinator.DisplayMessage("Warning", "Please select a Crop before proceeding.", "Ok", "");
                        return;
                    }

                    if (!isValidPercentValues())
                    {
                        await navigationState.navigationCoordinator.DisplayMessage("Warning", "Germination and Mortality rate values must be between 0 and 100 before proceeding.", "Ok", "");
                        return;
                    }

                    // A seeding rate of zero, which includes an empty SeedingRate field, blocks
                    // saving.
                    if (farmSeedRateDB.seedingRate == 0)
                    {
                        await navigationState.navigationCoordinator.DisplayMessage("Warning", "Please calculate seed rate before proceeding.", "Ok", "");
                        return;
                    }

					// An unchanged record is not saved, but the screen still goes back.
					if (!FarmSeedRateCalcDB_Manager.DataIsTheSameAs(farmSeedRateDB, originalFarmSeedRateDB))
					{
						FarmSeedRateCalcDB_Manager.Save(farmSeedRateDB, _UserDatabase);
					}

					navigationState.navigationCoordinator.Back();
				});
			}
		}

		/// <summary>
		/// Both percentages must lie within 0 to 100 inclusive; 100 passes and 100.5 fails.
		/// </summary>
		bool isValidPercentValues()
		{
			bool valid = false;
			if ((farmSeedRateDB.germinationPct >= 0 && farmSeedRateDB.germinationPct <= 100) &&
				(farmSeedRateDB.mortalityPct >= 0 && farmSeedRateDB.mortalityPct <= 100))
			{
				valid = true;
			}
			return valid;
		}

		public override ICommand HomeButtonClicked
		{
			get
			{
				return new Command(async () =>
				{
					// Goes home only when the working copy still matches the original. With
					// unsaved changes the command does nothing.
					setUserValues();
					if (FarmSeedRateCalcDB_Manager.DataIsTheSameAs(farmSeedRateDB, originalFarmSeedRateDB))
						await navigationState.navigationCoordinator.Home();
				});
			}
		}

		public void BackButtonPressed()
		{
			// Copies the edited strings into the working record and compares it with the original.
			setUserValues();

			bool Same = FarmSeedRateCalcDB_Manager.DataIsTheSameAs(farmSeedRateDB, originalFarmSeedRateDB);
		}

		private string FormatDouble(string doubleString, string doubleformat)
		{
			double value = 0.0;
			// Text that does not parse under invariant culture is treated as 0.0.
			if (!Double.TryParse(doubleString, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
			{
				value = 0.0;
			}
			return String.Format(doubleformat, NumberStyles.Any, CultureInfo.InvariantCulture, value);
		}
	}
}
