/*
 * Edits one product entry of a field operation by working on a clone of the object passed in the
 * args, so the screen's bound text can change freely until the user decides. Each text property
 * setter forwards the new text to a matching handler that writes it into the clone. The picker
 * commands fill the clone from the herbicide, rate and rate-unit lists, then set the bound
 * properties so the view updates. Accept copies the clone back into the original object, passes
 * that original to the caller's callback and navigates back, while Cancel only navigates back and
 * leaves the original untouched. The standard rates of the chosen herbicide are cached by
 * herbicide ID and decide whether the rate picker button is enabled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using System.Globalization;

namespace BelroVan
{
    public class FieldOperation_Product_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// stores the new information until the ACCEPT or CANCEL button is pressed
        /// </summary>
        private FieldOperationProductDB _FieldOperationProduct;
        /// <summary>
        /// stores the original information until the ACCEPT or CANCEL button is pressed
        /// </summary>
        private FieldOperationProductDB _FieldOperationProductOriginal;

        /// <summary>
        /// ID of the herbicide whose standard rates are held in _HerbicideRates; the empty GUID
        /// string means no rates are loaded, so the first GetStandardRates call with a real ID
        /// looks it up.
        /// </summary>
        private string _HerbicideID = Guid.Empty.ToString();
        /// <summary>
        /// Standard rates for _HerbicideID; its count drives SelectRateButtonEnabled and it
        /// supplies the rate picker's entries.
        /// </summary>
        private List<HerbicideRateDB> _HerbicideRates = new List<HerbicideRateDB>();
        private string _productName;
        private string _rateText;
        private string _rateUnitText;
        private string _hoursRainfast;
        private string _notes;
        private bool _selectRateButtonEnabled;
        /// <summary>
        /// Carries the object being edited and the accept callback; read again on every
        /// RefreshData.
        /// </summary>
        private FieldOperation_Product_Args args;


        public string ScreenTitle
        {
            get
            {
                return "Edit Product";
            }
        }

        public string ProductName
        {
            get
            {
                return _productName;
            }
            set
            {
                // Setting the name also updates the clone; a name that differs from the stored
                // herbicide detaches the product from its herbicide ID (see
                // ProductTextBox_onTextChanged).
                _productName = value; ProductTextBox_onTextChanged(value); OnPropertyChanged("ProductName");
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
                // The text is also parsed into the clone's rate; text that doesn't parse is kept
                // for display but leaves the rate unchanged.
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
        public string HoursRainfast
        {
            get
            {
                return _hoursRainfast;
            }
            set
            {
                _hoursRainfast = value; HoursRainfast_onTextChanged(value); OnPropertyChanged("HoursRainfast");
            }
        }

        public string Notes
        {
            get
            {
                return _notes;
            }
            set
            {
                _notes = value; Notes_onTextChanged(value); OnPropertyChanged("Notes");
            }
        }

        /// <summary>
        /// Bound to the rate picker button and set only from EnableDisableSelectRateButton.
        /// </summary>
        public bool SelectRateButtonEnabled
        {
            get
            {
                return _selectRateButtonEnabled;
            }
            set
            {
                _selectRateButtonEnabled = value; OnPropertyChanged("SelectRateButtonEnabled");
            }
        }

        public FieldOperation_Product_ViewModel(NavigationState navigationState, FieldOperation_Product_Args _args) : base(navigationState)
        {
            args = _args;
            RefreshData();
        }

        /// <summary>
        /// Rebuilds the clone from args each time, dropping any edits not yet accepted, then pushes
        /// its values through the property setters, which write the same values back apart from the
        /// rate rounding noted below. Nothing is shown when Clone returns null.
        /// </summary>
        public override void RefreshData()
        {
            _FieldOperationProductOriginal = args.fieldOperationProductDB;

            _FieldOperationProduct = FieldOperationProductDB_Manager.Clone(_FieldOperationProductOriginal);

            if (_FieldOperationProduct != null)
            {
                ProductName = _FieldOperationProduct.herbicide;

                // Loaded before EnableDisableSelectRateButton runs so the button reflects the
                // rates of this product's herbicide.
                GetStandardRates(_FieldOperationProduct.herbicideID);

                // Formatted with at most two decimals and re-parsed by the RateText setter, so a
                // stored 2.456 is written back into the clone as 2.46, while 1.5 stays 1.5.
                RateText = _FieldOperationProduct.rate.ToString("0.##", CultureInfo.InvariantCulture);
                EnableDisableSelectRateButton();
                RateUnitText = _FieldOperationProduct.rateType;
                HoursRainfast = _FieldOperationProduct.hoursRainfast;
                Notes = _FieldOperationProduct.notes;
            }
        }
        /// <summary>
        /// Typing a different name turns the entry into a free-text product: the herbicide ID is
        /// reset to the empty GUID string, which keeps SelectRateButtonPressed from opening the
        /// rate picker. Setting the same name, as RefreshData and the product picker do, changes
        /// nothing.
        /// </summary>
        void ProductTextBox_onTextChanged(string text)
        {
            if (text != _FieldOperationProduct.herbicide)
            {
                _FieldOperationProduct.herbicide = text;
                _FieldOperationProduct.herbicideID = Guid.Empty.ToString();
            }
        }

        /// <summary>
        /// Uses the invariant culture with NumberStyles.Any, so '.' is the decimal point and ',' a
        /// group separator: "2.5" gives 2.5 and "1,5" gives 15. On failure the previous rate is
        /// kept.
        /// </summary>
        void RateTextBox_onTextChanged(string text)
        {
            double rate = 0;
            if (double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out rate))
            {
                _FieldOperationProduct.rate = rate;
            }
        }

        /// <summary>
        /// Leaves without copying, so the clone and its edits are dropped and the original object
        /// stays as it was.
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
        /// The original must be updated before the callback runs, since the callback receives that
        /// same original object, not the clone.
        /// </summary>
        public ICommand AcceptButtonPressed
        {
            get
            {
                return new Command(delegate ()
                {
                    FieldOperationProductDB_Manager.CopyInto(_FieldOperationProduct,_FieldOperationProductOriginal);
                    args.acceptCallback?.Invoke(_FieldOperationProductOriginal);
                    navigationState.navigationCoordinator.Back();
                });
            }
        }

        /// <summary>
        /// True when DataIsTheSameAs reports that the clone no longer matches the original.
        /// </summary>
        bool ChangesExist()
        {
            return (FieldOperationProductDB_Manager.DataIsTheSameAs(_FieldOperationProductOriginal, _FieldOperationProduct) == false);
        }

        /// <summary>
        /// Offers every herbicide of the current farm that has a non-empty name, keyed by herbicide
        /// ID.
        /// </summary>
        public ICommand SelectProductButtonPressed
        {
            get
            {
                return new Command(delegate ()
                {
                    List<HerbicideDB> herbicideList = FarmDB_Manager.getHerbicideList(navigationState.theFarm, Global.navigationState.userDatabase);
                    List<KeyValuePair<string, string>> keyValuePairList = new List<KeyValuePair<string, string>>();

                    foreach (HerbicideDB anHerbicideDB in herbicideList)
                    {
                        if (anHerbicideDB.name != "")
                        {
                            keyValuePairList.Add(new KeyValuePair<string, string>(anHerbicideDB.herbicideID, anHerbicideDB.name));
                        }
                    }
                    navigationState.navigationCoordinator.DisplayPickerScreen(keyValuePairList, "Select Product", true, (Key, Value) =>
                    {
                        // ID and name are written before ProductName is set, so the setter finds
                        // the name unchanged and keeps the new ID.
                        _FieldOperationProduct.herbicideID = Key;
                        _FieldOperationProduct.herbicide = Value;
                        ProductName = Value;

                        HerbicideDB anHerbicideDB = HerbicideDB_Manager.getHerbicide(Key);
                        // Rainfast hours and herbicide group come from the chosen herbicide's
                        // record and are written straight into the clone.
                        _FieldOperationProduct.hoursRainfast = anHerbicideDB.hoursRainFast;
                        _FieldOperationProduct.herbicideGroup = anHerbicideDB.herbicideGroup;
                        // Reloads the rate cache for the new herbicide, then enables or disables
                        // the rate picker button from it.
                        GetStandardRates(anHerbicideDB.herbicideID);
                        EnableDisableSelectRateButton();
                    });
                });
            }
        }

        /// <summary>
        /// Looks the herbicide up only when the ID differs from the cached one; an unknown ID
        /// resets the cache to the empty GUID string and an empty list, which disables the rate
        /// button on the next EnableDisableSelectRateButton.
        /// </summary>
        void GetStandardRates(string HerbicideID)
        {
            if (HerbicideID != _HerbicideID)
            {
                HerbicideDB anHerbicideDB = HerbicideDB_Manager.getHerbicide(HerbicideID);
                if (anHerbicideDB != null)
                {
                    _HerbicideID = HerbicideID;
                    _HerbicideRates = HerbicideDB_Manager.StandardRates(anHerbicideDB);
                }
                else
                {
                    _HerbicideID = Guid.Empty.ToString();
                    _HerbicideRates = new List<HerbicideRateDB>();
                }
            }
        }

        void EnableDisableSelectRateButton()
        {
            SelectRateButtonEnabled = _HerbicideRates.Count > 0;
        }

        /// <summary>
        /// Does nothing unless the product is linked to a herbicide that can still be found and has
        /// at least one standard rate.
        /// </summary>
        public ICommand SelectRateButtonPressed
        {
            get
            {
                return new Command(delegate ()
                {
                    if (_FieldOperationProduct.herbicideID != Guid.Empty.ToString())
                    {
                        HerbicideDB anHerbicideDB = HerbicideDB_Manager.getHerbicide(_FieldOperationProduct.herbicideID);
                        if (anHerbicideDB != null)
                        {
                            GetStandardRates(anHerbicideDB.herbicideID);

                            List<KeyValuePair<string, string>> keyValuePairList = new List<KeyValuePair<string, string>>();

                            foreach (HerbicideRateDB aRate in _HerbicideRates)
                            {
                                // Each entry shows the rate and its unit separated by two spaces,
                                // so 1.5 with unit U gives "1.5  U"; this uses the current
                                // culture, unlike RateText.
                                string aVal = aRate.herbicideRate.ToString() + "  " + aRate.herbicideRateUnit;
                                keyValuePairList.Add(new KeyValuePair<string, string>(aRate.herbicideRateID, aVal));
                            }
                            if (keyValuePairList.Count > 0)
                            {
                                navigationState.navigationCoordinator.DisplayPickerScreen(keyValuePairList, "Select Herbicide Rate", false, (Key, Value) =>
                                {
                                    HerbicideRateDB aHerbicideRate = HerbicideRateDB_Manager.getHerbicideRate(Key);
                                    // Rate and unit go into the clone and then through the bound
                                    // properties; the RateText setter re-parses the two-decimal
                                    // text, so the clone ends up with the rounded rate.
                                    _FieldOperationProduct.rate = aHerbicideRate.herbicideRate;
                                    _FieldOperationProduct.rateType = aHerbicideRate.herbicideRateUnit;

                                    RateText = aHerbicideRate.herbicideRate.ToString("0.##", CultureInfo.InvariantCulture);
                                    RateUnitText = aHerbicideRate.herbicideRateUnit;
                                });
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Lists the name of every rate unit; the chosen one is written only into the clone's
        /// rateType, not into RateUnitText.
        /// </summary>
        public ICommand SelectRateTypeButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    List<HerbicideRateUnitDB> herbicideRateUnits = HerbicideRateUnitDB_Manager.getRateUnits();

                    List<string> strList = new List<string>();
                    foreach (HerbicideRateUnitDB aHerbicideRateUnit in herbicideRateUnits)
                    {
                        strList.Add(aHerbicideRateUnit.unit);
                    }
                    await navigationState.navigationCoordinator.DisplayPickerScreen(strList, "Select Rate Unit", false, (Key, Value) =>
                        {
                            _FieldOperationProduct.rateType = Value;
                        });
                });
            }
        }

        /// <summary>
        /// Like the next two handlers, writes the clone field only when the text differs from what
        /// it already holds.
        /// </summary>
        void HerbicideRateUnit_onTextChanged(string text)
        {
            if (text != _FieldOperationProduct.rateType)
            {
                _FieldOperationProduct.rateType = text;
            }
        }

        void HoursRainfast_onTextChanged(string text)
        {
            if (text != _FieldOperationProduct.hoursRainfast)
            {
                _FieldOperationProduct.hoursRainfast = text;
            }
        }

        void Notes_onTextChanged(string text)
        {
            if (text != _FieldOperationProduct.notes)
            {
                _FieldOperationProduct.notes = text;
            }
        }

    }

    /// <summary>
    /// Input to the screen: the product object to edit, which is changed in place on Accept, and
    /// the callback that then receives it.
    /// </summary>
    public class FieldOperation_Product_Args
    {
        public FieldOperationProductDB fieldOperationProductDB { get; set; }

        public FieldOperationProductCallback acceptCallback { get; set; }

        public FieldOperation_Product_Args()
        {

        }

    }
}
