/*
 * Lets the user edit one blend line of a field work order on a cloned copy, so the record passed
 * in stays untouched until Accept. The constructor clones the record from the args. RefreshData
 * loads the copy's blend description, rate and unit into bindable strings, and setting Rate or
 * RateUnit writes straight back into the copy. Accept copies the edited copy over the original and
 * hands the original to the optional callback. Cancel just navigates back, and BackButtonPressed
 * asks for confirmation only when the copy differs from the original.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

using System.Windows.Input;
using System.Globalization;

namespace BelroVan
{
    public class FieldWorkOrder_Blend_ViewModel : ViewModel_Base
    {
        // outputs
        private FieldWorkOrderBlendDB _FieldWorkOrderBlend;
        /// <summary>
        /// This is the caller's record. Only Accept writes to it, through CopyInto, while every
        /// edit lands in _FieldWorkOrderBlend.
        /// </summary>
        private FieldWorkOrderBlendDB _FieldWorkOrderBlendOriginal;
        private FieldWorkOrderBlendCallback acceptCallback;

        // UI fields
        private string blendName;
        private string rate;
        private string rateUnit;

        private FieldWorkOrder_Blend_Args args;
        /// <summary>
        /// With null args both records stay null and no callback is set, so RefreshData loads
        /// nothing.
        /// </summary>
        public FieldWorkOrder_Blend_ViewModel(NavigationState navigationState, FieldWorkOrder_Blend_Args _args) : base(navigationState)
        {
            _FieldWorkOrderBlend = null;
            _FieldWorkOrderBlendOriginal = null;
            args = _args;

            if (args != null)
            {
                _FieldWorkOrderBlendOriginal = args.fieldWorkOrderBlendDB;
                // Editing a clone is what lets ChangesExist compare before and after, and lets
                // Cancel discard edits simply by leaving.
                _FieldWorkOrderBlend = FieldWorkOrderBlendDB_Manager.Clone(_FieldWorkOrderBlendOriginal);
                acceptCallback = args.acceptCallback;
            }
            else
            {
                _FieldWorkOrderBlend = null;
                acceptCallback = null;
            }

            RefreshData();
        }

        public string BlendName
        {
            get { return this.blendName; }
            set
            {
                this.blendName = value;
                OnPropertyChanged("BlendName");
            }
        }
        /// <summary>
        /// This is bound text, and each set also parses the text into the copy's numeric rate, so
        /// the view and the record stay in step.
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
                return "Edit Blend";
            }
        }

        public override void RefreshData()
        {
            if (_FieldWorkOrderBlend != null)
            {
                // The blend is looked up from the copy's blendID. If none is found, BlendName
                // keeps its previous value.
                BlendDB blend = FieldWorkOrderBlendDB_Manager.Blend(_FieldWorkOrderBlend);
                if (blend != null)
                {
                    BlendName = blend.description;
                }
                // A rate of zero or less leaves the text empty instead of showing "0". The "0.##"
                // format keeps at most two decimals: 2.5 shows "2.5", 3.456 shows "3.46" and 4
                // shows "4".
                if (_FieldWorkOrderBlend.rate > 0)
                {
                    // Going through the Rate setter parses this text back into the copy.
                    Rate = _FieldWorkOrderBlend.rate.ToString("0.##", CultureInfo.InvariantCulture);
                }
                RateUnit = _FieldWorkOrderBlend.rateUnit;
            }
        }
        private void RateTextBox_onChanged(string text)
        {
            double value = 0;
            // Text that fails to parse, such as an empty string or "abc", leaves the copy's
            // previous rate in place. NumberStyles.Any with the invariant culture reads "1,250.5"
            // as 1250.5 whatever the device locale.
            if (Double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
            {
                _FieldWorkOrderBlend.rate = value;
            }
        }
        private void RateUnitTextBox_onTextChanged(string text)
        {
            _FieldWorkOrderBlend.rateUnit = text;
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
                    // The original is updated before the callback runs, so the callback receives
                    // the edited values in the caller's own object.
                    FieldWorkOrderBlendDB_Manager.CopyInto(_FieldWorkOrderBlend, _FieldWorkOrderBlendOriginal);

                    if (this.acceptCallback != null)
                    {
                        this.acceptCallback(_FieldWorkOrderBlendOriginal);
                    }
                    this.navigationState.navigationCoordinator.Back();
                });
            }
        }

        private bool ChangesExist()
        {
            // The manager compares the two records by data, so true means the copy holds edits the
            // original lacks.
            return !FieldWorkOrderBlendDB_Manager.DataIsTheSameAs(_FieldWorkOrderBlendOriginal, _FieldWorkOrderBlend);
        }

        public void BackButtonPressed()
        {
            if (ChangesExist() == false)
            {
                this.navigationState.navigationCoordinator.Back();
                return;
            }

            // The first callback slot is null and only the second navigates back, so the user
            // leaves this screen only through the choice DisplayMessage ties to that second slot.
            this.navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go back without saving?", "Don't Go Back", "Go Back", null, delegate
            {
                this.navigationState.navigationCoordinator.Back();
            });
        }

        public ICommand SelectBlendButtonPressed
        {
            get
            {
                return new Command(() => 
                {
                    // Only the current farm's blends are offered, read from the user database.
                    List<BlendDB> blends = FarmDB_Manager.Blends(navigationState.theFarm, Global.navigationState.userDatabase);

                    List<KeyValuePair<string, string>> data = new List<KeyValuePair<string, string>>();
                    foreach (BlendDB blend in blends)
                    {
                        // Key is the blendID and value is the description, so the picker result
                        // fills both the copy's ID and the shown name.
                        data.Add(new KeyValuePair<string, string>(blend.blendID, blend.description));
                    }

                    this.navigationState.navigationCoordinator.DisplayPickerScreen(data, "Select Blend", false, delegate (string Key, string Value)
                    {
                        _FieldWorkOrderBlend.blendID = Key;
                        BlendName = Value;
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
                    // A plain string list is passed, and the callback uses only Value. It goes
                    // through the RateUnit setter, so the copy's rateUnit updates too.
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
    /// Carries the record to edit and an optional callback that Accept runs with the updated
    /// original.
    /// </summary>
    public class FieldWorkOrder_Blend_Args
    {
        public FieldWorkOrderBlendDB fieldWorkOrderBlendDB { set; get; }
        public FieldWorkOrderBlendCallback acceptCallback { set; get; }
    }
}
