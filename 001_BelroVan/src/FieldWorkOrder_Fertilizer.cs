/*
 * Edits one fertilizer line of a field work order through a cloned working copy, leaving the
 * caller's record unchanged until the user accepts. RefreshData copies the fertilizer name, rate
 * and unit from the copy into bindable strings, and the Rate and RateUnit setters push user edits
 * back into the copy. Accept copies the working copy over the original, runs the optional callback
 * with the original and navigates back. Cancel leaves without copying, and BackButtonPressed asks
 * for confirmation only when the two records differ.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

using System.Windows.Input;
using System.Globalization;

namespace BelroVan
{
    public class FieldWorkOrder_Fertilizer_ViewModel : ViewModel_Base
    {
        // outputs
        private FieldWorkOrderFertilizerDB _FieldWorkOrderFertilizer;
        /// <summary>
        /// This is the caller's object; it changes only when Accept copies the working copy into
        /// it.
        /// </summary>
        private FieldWorkOrderFertilizerDB _FieldWorkOrderFertilizerOriginal;
        private FieldWorkOrderFertilizerCallback acceptCallback;

        // UI fields
        private string fertilizerName;
        private string rate;
        private string rateUnit;

        private FieldWorkOrder_Fertilizer_Args args;
        /// <summary>
        /// Null args leave both records and the callback null, so RefreshData has nothing to load.
        /// </summary>
        public FieldWorkOrder_Fertilizer_ViewModel(NavigationState navigationState, FieldWorkOrder_Fertilizer_Args _args) : base(navigationState)
        {
            _FieldWorkOrderFertilizer = null;
            _FieldWorkOrderFertilizerOriginal = null;
            args = _args;

            if (args != null)
            {
                _FieldWorkOrderFertilizerOriginal = args.fieldWorkOrderFertilizerDB;
                // The clone is what Cancel discards and what ChangesExist compares against the
                // original.
                _FieldWorkOrderFertilizer = FieldWorkOrderFertilizerDB_Manager.Clone(_FieldWorkOrderFertilizerOriginal);
                acceptCallback = args.acceptCallback;
            }
            else
            {
                _FieldWorkOrderFertilizer = null;
                acceptCallback = null;
            }

            RefreshData();
        }

        public string FertilizerName
        {
            get { return this.fertilizerName; }
            set
            {
                this.fertilizerName = value;
                OnPropertyChanged("FertilizerName");
            }
        }
        /// <summary>
        /// Setting this, from the view or from RefreshData, also updates the working copy's numeric
        /// rate.
        /// </summary>
        public string Rate
        {
            get { return this.rate; }
            set
            {
                this.rate = value;
                RateTextBox_onChanged(value);
                OnPropertyChanged("Rate");
            }
        }
        public string RateUnit
        {
            get { return this.rateUnit; }
            set
            {
                this.rateUnit = value;
                RateUnitTextBox_onTextChanged(value);
                OnPropertyChanged("RateUnit");
            }
        }
        public string ScreenTitle
        {
            get
            {
                return "Edit Fertilizer";
            }
        }

        public override void RefreshData()
        {
            if (_FieldWorkOrderFertilizer != null)
            {
                // Resolves the fertilizer from the copy's fertilizerID; if none is found, the
                // current FertilizerName is kept.
                FertilizerDB fertilizer = FieldWorkOrderFertilizerDB_Manager.Fertilizer(_FieldWorkOrderFertilizer);
                if (fertilizer != null)
                {
                    FertilizerName = fertilizer.fertilizerName;
                }
                // Zero or negative rates are not shown, so such a line starts with a blank rate
                // field. Formatting with "0.##" turns 12.345 into "12.35" and 10 into "10".
                if (_FieldWorkOrderFertilizer.rate > 0)
                {
                    Rate = _FieldWorkOrderFertilizer.rate.ToString("0.##", CultureInfo.InvariantCulture);
                }
                // Assigned through the setter, which also writes the same value back into the
                // copy.
                RateUnit = _FieldWorkOrderFertilizer.rateUnit;
            }
        }
        private void RateTextBox_onChanged(string text)
        {
            double value = 0;
            // If parsing fails, for example on empty text, the copy keeps its last good rate. The
            // invariant culture means "12.5" always reads as twelve and a half, whatever the
            // device locale.
            if (Double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
            {
                _FieldWorkOrderFertilizer.rate = value;
            }
        }
        private void RateUnitTextBox_onTextChanged(string text)
        {
            _FieldWorkOrderFertilizer.rateUnit = text;
        }

        public ICommand CancelButtonPressed
        {
            get
            {
                return new Command(() => 
                {
                    this.navigationState.navigationCoordinator.Back();
                });
            }
        }

        public ICommand AcceptButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    // The original is filled first, so the callback and any other holder of that
                    // object see the accepted values.
                    FieldWorkOrderFertilizerDB_Manager.CopyInto(_FieldWorkOrderFertilizer, _FieldWorkOrderFertilizerOriginal);

                    if (this.acceptCallback != null)
                    {
                        this.acceptCallback(_FieldWorkOrderFertilizerOriginal);
                    }
                    this.navigationState.navigationCoordinator.Back();
                });
            }
        }

        private bool ChangesExist()
        {
            // True when the manager finds any data difference between the original and the working
            // copy.
            return !FieldWorkOrderFertilizerDB_Manager.DataIsTheSameAs(_FieldWorkOrderFertilizerOriginal, _FieldWorkOrderFertilizer);
        }

        public void BackButtonPressed()
        {
            if (ChangesExist() == false)
            {
                this.navigationState.navigationCoordinator.Back();
                return;
            }

            // Only the second callback slot is given an action, which leaves the screen without
            // saving; the first slot is null.
            this.navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go back without saving?", "Don't Go Back", "Go Back", null, delegate
            {
                this.navigationState.navigationCoordinator.Back();
            });
        }

        public ICommand SelectFertilizerButtonPressed
        {
            get
            {
                return new Command(() => 
                {
                    // This list is not filtered by farm; every fertilizer the manager returns is
                    // offered.
                    List<FertilizerDB> fertilizers = FertilizerDB_Manager.getFertilizerList();

                    List<KeyValuePair<string, string>> data = new List<KeyValuePair<string, string>>();
                    foreach (FertilizerDB fertilizer in fertilizers)
                    {
                        // Pairs fertilizerID with fertilizerName, so the picker result sets both
                        // the copy's ID and the displayed name.
                        data.Add(new KeyValuePair<string, string>(fertilizer.fertilizerID, fertilizer.fertilizerName));
                    }

                    this.navigationState.navigationCoordinator.DisplayPickerScreen(data, "Select Fertilizer", false, delegate (string Key, string Value)
                    {
                        _FieldWorkOrderFertilizer.fertilizerID = Key;
                        FertilizerName = Value;
                    });
                });
            }
        }

        public ICommand SelectRateTypeButtonPressed
        {
            get
            {
                return new Command(() => 
                {
                    // Only unit text is offered, and the callback uses just Value. It assigns
                    // Value through RateUnit, so the copy's rateUnit changes too.
                    List<FertilizerRateUnitDB> fertilizerRateUnitDBs = FertilizerRateUnitLogic.getList();
                    List<string> strings = new List<string>();
                    foreach (FertilizerRateUnitDB fertilizerRateUnitDB in fertilizerRateUnitDBs)
                    {
                        strings.Add(fertilizerRateUnitDB.unit);
                    }

                    this.navigationState.navigationCoordinator.DisplayPickerScreen(strings, "Select Rate Unit", false, delegate (string Key, string Value)
                    {
                        RateUnit = Value;
                    });
                });
            }
        }
    }

    /// <summary>
    /// Input for the editor: the fertilizer line to edit and an optional callback run after Accept.
    /// </summary>
    public class FieldWorkOrder_Fertilizer_Args
    {
        public FieldWorkOrderFertilizerDB fieldWorkOrderFertilizerDB { set; get; }
        public FieldWorkOrderFertilizerCallback acceptCallback { set; get; }
    }
}
