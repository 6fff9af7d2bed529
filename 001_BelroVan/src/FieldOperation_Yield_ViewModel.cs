/*
 * Lets the user edit one crop planting yield record on a working copy, and leaves the record
 * passed in untouched until Accept. RefreshData clones the record from the arguments and fills the
 * bound text properties. Each property setter writes its text straight back into the clone. Accept
 * copies the clone into the original, passes the original to the callback and navigates back.
 * Cancel navigates back at once, while the back button asks for confirmation only when the clone
 * differs from the original.
 */
using System.Runtime.CompilerServices;
using SQLite;
using System.Globalization;
using Xamarin.Forms;
using System.Windows.Input;
using CyvaVan.Views;

namespace BelroVan
{
    public class FieldOperation_Yield_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// Working copy that every text setter writes into; it is null when no arguments were
        /// given.
        /// </summary>
        CropPlantingYieldDB _CropPlantingYield = null;
        string _yieldText;
        string _yieldUnitText;
        /// <summary>
        /// The record supplied by the caller; it changes only when Accept copies the clone into it
        /// through CopyInto.
        /// </summary>
        CropPlantingYieldDB _CropPlantingYieldOriginal = null;
        FieldOperationYieldCallback acceptCallback = null;
        string _bushelWeightText;
        string _proteinText;
        string _dockageText;
        string _percentGreenText;
        string _percentFusariumText;

        public FieldOperation_Yield_ViewModel(NavigationState navigationState, FieldOperation_Yield_Args _args) : base(navigationState)
        {
            // args must be assigned before RefreshData runs, because RefreshData reads it to find
            // the record to clone.
            args = _args;
            RefreshData();
        }

        public override void RefreshData()
        {
            if (args != null)
            {
                _CropPlantingYieldOriginal = args.cropPlantingYieldDB;
                // Because edits go to a clone, Cancel or a confirmed back discards them simply by
                // not copying them over.
                _CropPlantingYield = CropPlantingYieldDB_Manager.Clone(_CropPlantingYieldOriginal);
                acceptCallback = args.acceptCallback;
            }
            else
            {
                _CropPlantingYield = null;
                acceptCallback = null;
            }

            // The setters below dereference the clone, so they only run when a clone exists.
            if (_CropPlantingYield != null)
            {
                // Setting YieldText also parses the text back into the clone, so the rounded text
                // wins. A yield of 12.3456 is shown as "12.35" and the clone's yield becomes
                // 12.35, while 40 is shown as "40" and left as it is.
                YieldText = _CropPlantingYield.yield.ToString("0.##", CultureInfo.InvariantCulture);
                YieldUnitText = _CropPlantingYield.yieldUnit;

                BushelWeightText = _CropPlantingYield.bushelWeight;
                ProteinText = _CropPlantingYield.protein;
                DockageText = _CropPlantingYield.dockage;
                PercentGreenText = _CropPlantingYield.percentGreen;
                PercentFusariumText = _CropPlantingYield.percentFusarium;
            }
        }

        public string ScreenTitle
        {
            get
            {
                return "Edit Yield";
            }
        }

        FieldOperation_Yield_Args args;

        private void YieldTextBox_onTextChanged(string text)
        {
            double yield;
            // Parses with the invariant culture and NumberStyles.Any, so "12.5" sets 12.5. Text
            // that fails to parse, such as an empty box while typing, leaves the clone's previous
            // yield in place.
            bool parseResult = double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out yield);
            if (parseResult && yield != _CropPlantingYield.yield)
            {
                _CropPlantingYield.yield = yield;
            }
        }

        private void YieldUnitTextBox_onTextChanged(string text)
        {
            if (text != _CropPlantingYield.yieldUnit)
            {
                _CropPlantingYield.yieldUnit = text;
            }
        }

        public string YieldText
        {
            get
            {
                return _yieldText;
            }

            // Stores the raw text for the binding, pushes it into the clone, then notifies. The
            // stored text and the clone's yield can differ when parsing fails.
            set
            {
                _yieldText = value;
                YieldTextBox_onTextChanged(value);
                OnPropertyChanged("YieldText");
            }
        }
        public string YieldUnitText
        {
            get
            {
                return _yieldUnitText;
            }

            set
            {
                _yieldUnitText = value;
                YieldUnitTextBox_onTextChanged(value);
                OnPropertyChanged("YieldUnitText");
            }
        }
        public ICommand CancelButtonPressed
        {
            get
            {
                // A new Command is built on each read. Cancel leaves without copying anything, so
                // the clone's edits are dropped.
                return new Command(() =>
                {
                    navigationState.navigationCoordinator.Back();
                });
            }
        }
        public ICommand AcceptButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    // The order matters: the original is updated before the callback runs, so the
                    // callback sees the edited values, and navigation happens last.
                    CropPlantingYieldDB_Manager.CopyInto(_CropPlantingYield, _CropPlantingYieldOriginal);
                    acceptCallback?.Invoke(_CropPlantingYieldOriginal);
                    navigationState.navigationCoordinator.Back();
                });
            }
        }

        bool ChangesExist()
        {
            // Compares the untouched original with the working clone; any difference counts as
            // unsaved changes.
            return !CropPlantingYieldDB_Manager.DataIsTheSameAs(_CropPlantingYieldOriginal, _CropPlantingYield);
        }

        public void BackButtonPressed()
        {
            if (ChangesExist())
            {
                // The final action runs only when the user picks "Go Back". "Don't Go Back" passes
                // null, so nothing happens and the screen stays open.
                navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go back without saving?", "Don't Go Back", "Go Back", null, () =>
                  {
                      navigationState.navigationCoordinator.Back();
                  });
            }
            else
            {
                navigationState.navigationCoordinator.Back();
            }
        }

        public string BushelWeightText
        {
            get
            {
                return _bushelWeightText;
            }

            set
            {
                _bushelWeightText = value;
                BushelWeight_onTextChanged(value);
                OnPropertyChanged("BushelWeightText");
            }
        }
        public string ProteinText
        {
            get
            {
                return _proteinText;
            }

            set
            {
                _proteinText = value;
                Protein_onTextChanged(value);
                OnPropertyChanged("ProteinText");
            }
        }
        public string DockageText
        {
            get
            {
                return _dockageText;
            }

            set
            {
                _dockageText = value;
                Dockage_onTextChanged(value);
                OnPropertyChanged("DockageText");
            }
        }
        public string PercentGreenText
        {
            get
            {
                return _percentGreenText;
            }

            set
            {
                _percentGreenText = value;
                PercentGreen_onTextChanged(value);
                OnPropertyChanged("PercentGreenText");
            }
        }
        public string PercentFusariumText
        {
            get
            {
                return _percentFusariumText;
            }

            set
            {
                _percentFusariumText = value;
                PercentFusarium_onTextChanged(value);
                OnPropertyChanged("PercentFusariumText");
            }
        }
        /// <summary>
        /// The five quality fields are held as strings, so whatever the user types, including an
        /// empty string, is copied into the clone without parsing or validation.
        /// </summary>
        private void BushelWeight_onTextChanged(string text)
        {
            if (text != _CropPlantingYield.bushelWeight)
            {
                _CropPlantingYield.bushelWeight = text;
            }
        }
        private void Protein_onTextChanged(string text)
        {
            if (text != _CropPlantingYield.protein)
            {
                _CropPlantingYield.protein = text;
            }
        }
        private void Dockage_onTextChanged(string text)
        {
            if (text != _CropPlantingYield.dockage)
            {
                _CropPlantingYield.dockage = text;
            }
        }
        private void PercentGreen_onTextChanged(string text)
        {
            if (text != _CropPlantingYield.percentGreen)
            {
                _CropPlantingYield.percentGreen = text;
            }
        }
        private void PercentFusarium_onTextChanged(string text)
        {
            if (text != _CropPlantingYield.percentFusarium)
            {
                _CropPlantingYield.percentFusarium = text;
            }
        }

    }
}
