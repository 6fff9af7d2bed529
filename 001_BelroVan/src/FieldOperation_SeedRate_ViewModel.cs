/*
 * Edits the seed rate of a field operation: a clone of the object from the args is edited and
 * copied back into the original only when Accept is pressed, after which the caller's callback
 * receives the original. Bound text properties write through to the clone via their setters, and
 * RefreshData pushes the clone's values out to them. Choosing a crop takes two steps: the crop
 * picker stores the chosen crop ID in DisplayCropVarietyScreenNextTimeShown, and the next
 * RefreshData opens the variety picker for that crop and clears the marker. Without args the clone
 * and callback stay null and RefreshData shows no values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using System.Globalization;

namespace BelroVan
{
    public class FieldOperation_SeedRate_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// stores the new information until the ACCEPT or CANCEL button is pressed
        /// </summary>
        private FieldOperationSeedRateDB _FieldOperationSeedRate;
        /// <summary>
        /// stores the original information until the ACCEPT or CANCEL button is pressed
        /// </summary>
        private FieldOperationSeedRateDB _FieldOperationSeedRateOriginal;

        /// <summary>
        /// Accept callback taken from the args in the constructor; null when no args were given.
        /// </summary>
        private FieldOperationSeedRateCallback acceptCallback;
        /// <summary>
        /// Farm read from the navigation state at construction; its crops fill the crop picker.
        /// </summary>
        private FarmDB _FarmDB;

        /// <summary>
        /// Crop ID waiting for its variety picker; the empty GUID string means none is pending.
        /// </summary>
        string DisplayCropVarietyScreenNextTimeShown = Guid.Empty.ToString();

        private string _cropName;

        private string _rateText;
        private string _rateUnitText;
        private FieldOperation_SeedRate_Args args;

        public string ScreenTitle
        {
            get
            {
                return "Edit Seed Rate";
            }
        }

        public string CropName
        {
            get
            {
                return _cropName;
            }
            set
            {
                _cropName = value; CropTextBox_onTextChanged(value); OnPropertyChanged("CropName");
            }
        }

        public string RateText
        {
            get
            {
                return _rateText;
            }
            set
            {
                _rateText = value; RateTextBox_onTextChanged(value); OnPropertyChanged("RateText");
            }
        }

        public string RateUnitText
        {
            get
            {
                return _rateUnitText;
            }
            set
            {
                _rateUnitText = value; HerbicideRateUnit_onTextChanged(value); OnPropertyChanged("RateUnitText");
            }
        }

        /// <summary>
        /// Only sets up the clone and callback; unlike the product screen it does not call
        /// RefreshData, so the properties stay empty until RefreshData runs.
        /// </summary>
        public FieldOperation_SeedRate_ViewModel(NavigationState navigationState, FieldOperation_SeedRate_Args _args) : base(navigationState)
        {
            args = _args;
            _FarmDB = navigationState.theFarm;

            if (args != null)
            {
                _FieldOperationSeedRateOriginal = args.fieldOperationSeedRateDB;
                _FieldOperationSeedRate = FieldOperationSeedRateDB_Manager.Clone(_FieldOperationSeedRateOriginal);
                acceptCallback = args.acceptCallback;
            }
            else
            {
                _FieldOperationSeedRateOriginal = null;
                _FieldOperationSeedRate = null;
                acceptCallback = null;
            }
        }

        /// <summary>
        /// Fills the properties from the clone first, then opens a pending variety picker, so
        /// returning from the crop picker leads straight on to choosing a variety.
        /// </summary>
        public override void RefreshData()
        {
            if (_FieldOperationSeedRate != null)
            {
                CropName = _FieldOperationSeedRate.cropVarietyName;

                // Shown with at most two decimals and re-parsed by the setter, so a stored 3.456
                // is written back into the clone as 3.46.
                RateText = _FieldOperationSeedRate.rate.ToString("0.##", CultureInfo.InvariantCulture);

                RateUnitText = _FieldOperationSeedRate.rateUnit;
            }

            if (DisplayCropVarietyScreenNextTimeShown != Guid.Empty.ToString())
            {
                CropDB aCropDB = CropDB_Manager.getCrop(DisplayCropVarietyScreenNextTimeShown);
                DisplayCropVarietyScreen(aCropDB);
                // Cleared after use so the variety picker opens once per crop choice, not on every
                // refresh.
                DisplayCropVarietyScreenNextTimeShown = Guid.Empty.ToString();
            }
        }

        /// <summary>
        /// A name different from the stored variety name unlinks the variety by resetting its ID to
        /// the empty GUID string, which SelectCropVarietyButtonPressed treats as no variety.
        /// </summary>
        void CropTextBox_onTextChanged(string text)
        {
            if (text != _FieldOperationSeedRate.cropVarietyName)
            {
                _FieldOperationSeedRate.cropVarietyName = text;
                _FieldOperationSeedRate.cropVarietyID = Guid.Empty.ToString();
            }
        }

        /// <summary>
        /// Parsed with the invariant culture and NumberStyles.Any, as on the product screen; text
        /// that doesn't parse leaves the rate as it was.
        /// </summary>
        void RateTextBox_onTextChanged(string text)
        {
            double rate = 0;
            if (double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out rate))
            {
                _FieldOperationSeedRate.rate = rate;
            }
        }

        /// <summary>
        /// Goes back without copying, so the original keeps its values and the clone's edits are
        /// dropped.
        /// </summary>
        public ICommand CancelButtonPressed
        {
            get
            {
                return new Command(delegate ()
                {
                    navigationState.navigationCoordinator.Back();
                });
            }
        }

        /// <summary>
        /// The original is updated before the callback runs because the callback receives the
        /// original object, not the clone.
        /// </summary>
        public ICommand AcceptButtonPressed
        {
            get
            {
                return new Command(delegate ()
                {
                    FieldOperationSeedRateDB_Manager.CopyInto(_FieldOperationSeedRate, _FieldOperationSeedRateOriginal);
                    acceptCallback?.Invoke(_FieldOperationSeedRateOriginal);
                    navigationState.navigationCoordinator.Back();
                });
            }
        }

        /// <summary>
        /// True when DataIsTheSameAs reports that the clone differs from the original.
        /// </summary>
        bool ChangesExist()
        {
            return (FieldOperationSeedRateDB_Manager.DataIsTheSameAs(_FieldOperationSeedRateOriginal, _FieldOperationSeedRate) == false);
        }

        /// <summary>
        /// Lists every crop of the farm, keyed by crop ID.
        /// </summary>
        public ICommand SelectCropButtonPressed
        {
            get
            {
                return new Command(delegate ()
                {
                    List<CropDB> crops = FarmDB_Manager.getCrops(_FarmDB, Global.navigationState.userDatabase);
                    List<KeyValuePair<string, string>> keyValuePairList = new List<KeyValuePair<string, string>>();

                    foreach (CropDB aCropDB in crops)
                    {
                        keyValuePairList.Add(new KeyValuePair<string, string>(aCropDB.cropID, aCropDB.cropName));
                    }

                    navigationState.navigationCoordinator.DisplayPickerScreen(keyValuePairList, "Select Crop", false, (Key, Value) =>
                    {
                        // The crop name goes into the clone as its variety name, unlinking any
                        // previous variety, and the crop ID is kept so the next RefreshData offers
                        // that crop's varieties.
                        CropName = Value;
                        DisplayCropVarietyScreenNextTimeShown = Key;
                    });
                });
            }
        }

        /// <summary>
        /// Offers the crop's varieties, labelled by CropAndVarietyString and keyed by variety ID;
        /// the chosen label becomes CropName.
        /// </summary>
        private void DisplayCropVarietyScreen(CropDB cropDB)
        {
            List<CropVarietyDB> varieties = CropDB_Manager.getCropVarieties(cropDB);
            List<KeyValuePair<string, string>> keyValuePairList = new List<KeyValuePair<string, string>>();

            foreach (CropVarietyDB aCropVarietyDB in varieties)
            {
                keyValuePairList.Add(new KeyValuePair<string, string>(aCropVarietyDB.cropVarietyID, CropVarietyDB_Manager.CropAndVarietyString(aCropVarietyDB)));
            }
            navigationState.navigationCoordinator.DisplayPickerScreen(keyValuePairList, "Select Variety", false, (Key, Value) =>
            {
                CropVarietyDB aCropVarietyDB = CropVarietyDB_Manager.getCropVariety(Key);
                _FieldOperationSeedRate.cropVarietyID = Key;
                CropName = Value;
            });
        }

        /// <summary>
        /// Reopens the variety picker for the crop of the current variety; does nothing when no
        /// variety is linked or the variety or its crop can't be found.
        /// </summary>
        public ICommand SelectCropVarietyButtonPressed
        {
            get
            {
                return new Command(delegate ()
                {
                    if (_FieldOperationSeedRate.cropVarietyID != Guid.Empty.ToString())
                    {
                        CropVarietyDB aCropVariety = CropVarietyDB_Manager.getCropVariety(_FieldOperationSeedRate.cropVarietyID);
                        if (aCropVariety != null)
                        {
                            CropDB crop = CropVarietyDB_Manager.Crop(aCropVariety);

                            if (crop != null)
                            {
                                DisplayCropVarietyScreen(crop);
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Lists every seed rate unit name; the chosen one goes only into the clone's rateUnit, not
        /// into RateUnitText.
        /// </summary>
        public ICommand SelectRateTypeButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    List<SeedRateUnitDB> seedRateUnits = SeedRateUnitDB_Manager.getSeedRateUnits();

                    List<string> strList = new List<string>();
                    foreach (SeedRateUnitDB aSeedRateUnit in seedRateUnits)
                    {
                        strList.Add(aSeedRateUnit.unit);
                    }
                    await navigationState.navigationCoordinator.DisplayPickerScreen(strList, "Select Rate Unit", false, (Key, Value) =>
                        {
                            _FieldOperationSeedRate.rateUnit = Value;
                        });
                });
            }
        }

        /// <summary>
        /// Writes the unit into the clone only when it differs from the stored one.
        /// </summary>
        void HerbicideRateUnit_onTextChanged(string text)
        {
            if (text != _FieldOperationSeedRate.rateUnit)
            {
                _FieldOperationSeedRate.rateUnit = text;
            }
        }
    }

    /// <summary>
    /// Input to the screen: the seed rate object, changed in place on Accept, and the callback that
    /// then receives it.
    /// </summary>
    public class FieldOperation_SeedRate_Args
    {
        public FieldOperationSeedRateDB fieldOperationSeedRateDB { get; set; }

        public FieldOperationSeedRateCallback acceptCallback { get; set; }

        public FieldOperation_SeedRate_Args()
        {

        }
    }

}
