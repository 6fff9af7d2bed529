/*
 * Edits the row spacing and the plant stand count length of one plant stand observation, each kept
 * as a number and a unit. RefreshData splits the stored "value unit" strings into the four bound
 * properties. AcceptButtonPressed joins them back in the same form, has the averages recalculated,
 * and goes back.
 */
using System;
using System.Globalization;

namespace BelroVan
{
    public class PlantStandObservation_CountOptions_ViewModel : ViewModel_Base
    {
        public String ScreenTitle
        {
            get => "Plant Stand Options";
        }

        public double RowValue {
            get => rowValue;
            set
            {
                rowValue = value;
                OnPropertyChanged("RowValue");
            }
        }
        public String RowUnits {
            get => rowUnits;
            set
            {
                rowUnits = value;
                OnPropertyChanged("RowUnits");
            }
        }
        public double CountValue {
            get => countValue;
            set {
                countValue = value;
                OnPropertyChanged("CountValue");
            }
        }
        public String CountUnits {
            get => countUnits;
            set {
                countUnits = value;
                OnPropertyChanged("CountUnits");
            }
        }

        private PlantStandObservationObject psoObj;

        private PlantStandObservation_CountOptions_ViewModel_Args args;

        private double rowValue;
        private string rowUnits;
        private double countValue;
        private string countUnits;

        public PlantStandObservation_CountOptions_ViewModel(NavigationState navigationState, PlantStandObservation_CountOptions_ViewModel_Args _args) : base(navigationState)
        {
            args = _args;
            // Loaded in the constructor so the bound values are ready when the page first appears.
            this.RefreshData();
        }

        public override void RefreshData()
        {
            if (args != null)
            {
                psoObj = args.PlantStandObservationObject;

                String rowString = psoObj.plantStandObservationDB.rowSpacing;
                // These defaults apply when the stored text is not exactly two space-separated
                // words. "30 cm" gives 30 and "cm", while "30" alone, or "30  cm" with a double
                // space, gives 12 inches.
                Double rowSpacingValue = 12d;
                String rowSpacingUnit = "inches";
                var rowWords = rowString.Split(' ');
                if (rowWords.Length == 2)
                {
                    // TryParse writes 0 to the out value when parsing fails, so "abc cm" gives 0
                    // cm rather than the default 12 inches.
                    Double.TryParse(rowWords[0], NumberStyles.Any, CultureInfo.InvariantCulture,out rowSpacingValue);
                    rowSpacingUnit = rowWords[1];
                }
                RowValue = rowSpacingValue;
                RowUnits = rowSpacingUnit;

                String countString = psoObj.plantStandObservationDB.plantStandCountLength;
                // Same parsing as row spacing, with a default of 24 inches.
                Double plantStandValue = 24d;
                String plantStandUnit = "inches";
                var countWords = countString.Split(' ');
                if (countWords.Length == 2)
                {
                    Double.TryParse(countWords[0], NumberStyles.Any, CultureInfo.InvariantCulture, out plantStandValue);
                    plantStandUnit = countWords[1];
                }
                CountValue = plantStandValue;
                CountUnits = plantStandUnit;
            }
            else
            {
                psoObj.plantStandObservationDB = null;
            }
        }

        public System.Windows.Input.ICommand AcceptButtonPressed
        {
            get
            {
                return new Xamarin.Forms.Command(() =>
                {
                    // Written back as "value unit" with "0.#" formatting, for example 7.5 with
                    // "inches" becomes "7.5 inches" and 12.0 becomes "12 inches". This keeps the
                    // text in the two-word form that RefreshData splits.
                    psoObj.plantStandObservationDB.rowSpacing = String.Format("{0} {1}", RowValue.ToString("0.#", CultureInfo.InvariantCulture), RowUnits);
                    psoObj.plantStandObservationDB.plantStandCountLength = String.Format("{0} {1}", CountValue.ToString("0.#", CultureInfo.InvariantCulture), CountUnits);
                    // Runs after both strings are written, so the recalculation sees the new
                    // values before navigating back.
                    PlantStandObservationObject_Manager.RecalculateAverages(psoObj);
                    navigationState.navigationCoordinator.Back();
                });
            }
        }
    }
    /// <summary>
    /// Carries the observation object that the options screen reads from and writes into.
    /// </summary>
    public class PlantStandObservation_CountOptions_ViewModel_Args
    {
        public PlantStandObservationObject PlantStandObservationObject { get; set; }
    }
}
