/*
 * Lists one field's soil tests by import date and lets the user pick a view mode, which starts at
 * Common. In All mode the list holds every test except VRMR imports, with the field area as each
 * cell's value. Every other mode lists the first test per day (again without VRMR imports) with a
 * blank value and alternating backgrounds. The picker command sets ViewSelectionMode and calls
 * ViewModeChanged, which updates the button text and rebuilds the cells. Pressing a cell opens
 * either the full soil test view or the by-nutrient view, passing the mode's name as the nutrient.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

using RenraTec.Models;

namespace BelroVan
{
    /// <summary>
    /// Supplies the field whose tests are listed. The constructor dereferences the args and the
    /// screen title dereferences the field, so neither may be null.
    /// </summary>
    public class SoilTestsList_Args
    {
        public FieldDB fieldDB { get; set; }

        public SoilTestsList_Args() { }
    }

    public class SoilTestsList_ViewModel : ViewModel_Base 
	{
        private FarmDB _FarmDB; //stores the ID of the current FarmDB

        public string ScreenTitle
        {
            get { return _FieldDB.fieldName; }
        }

        private FieldDB _FieldDB = new FieldDB();

        /// <summary>
        /// Members appear in the picker in this order. Their names are both the picker keys and the
        /// nutrient strings sent to the by-nutrient screen, so renaming a member changes what that
        /// screen receives and what the picker handler matches.
        /// </summary>
        private enum ViewModeType : int
        {
            All = 0,
            Common,
            NO3,
            OMPercent,
            pH,
            P,
            P_Olsen,
            K,
            S,
            Cl,
            Zn,
            Cu,
            B,
            Salinity,
            NO3SubSoil
        };

        /// <summary>
        /// Picks both the list built by RefreshData and the screen opened by CellPressed.
        /// </summary>
        private ViewModeType ViewSelectionMode;

        private string rightButtonText;
        /// <summary>
        /// Holds the padded label of the view button, for example " View: Common ".
        /// </summary>
        public string RightButtonText
        {
            get
            {
                return rightButtonText;
            }
            set
            {
                rightButtonText = value;
                OnPropertyChanged("RightButtonText");
            }
        }

        private bool showAll;
        public bool ShowAll
        {
            get
            {
                return showAll;
            }
            set
            {
                showAll = value;
                OnPropertyChanged("ShowAll");
            }
        }

        public SoilTestsList_ViewModel(NavigationState navigationState, SoilTestsList_Args _args) : base(navigationState)
        {
            _FarmDB = navigationState.theFarm;
            _FieldDB = _args.fieldDB;
            ViewSelectionMode = ViewModeType.Common;
            this.RightButtonText = " View: " + ViewSelectionMode.ToString() + " ";

            RefreshData();
        }

        public override void RefreshData()
        {
            // The cells are cleared first, so each refresh rebuilds the list rather than appending
            // to it.
            _cells.Clear();

            Boolean alternate = false;
            switch (this.ViewSelectionMode)
            {
                case ViewModeType.All:
                    {
                        List<ISoilTest> fieldSoilTests = FieldDB_Manager.SoilTests(_FieldDB, navigationState.DataContext);
                        ISoilTest_Manager.SoilTestSummary(fieldSoilTests);
                        //leave out VRMR imports
                        List<ISoilTest> filteredFieldSoilTests = fieldSoilTests.Where(t=>t.ImportType != "VRMR").ToList();

                        CRCell_SingleLabelAndValueButton cell = null;
                        for (int i = 0; i < filteredFieldSoilTests.Count; i++)
                        {
                            cell = new CRCell_SingleLabelAndValueButton();
                            var soilTest = filteredFieldSoilTests[i];
                            // The label is the import date including the year. The value is the
                            // field area's name, or an empty string when the lookup or its area is
                            // null.
                            cell.label = ObvaTraDateTime.toObvaTraDateStringWithYear(soilTest.ImportDate);
                            var soilArea = SoilTestFieldAreaDB_Manager.getSoilTestFieldArea(soilTest.SoilTestFieldAreaID.ToString());
                            cell.value = soilArea?.fieldArea ?? "";

                            cell.WrapLabel = true;
                            cell.ShowAccessory = true;
                            cell.Tag = soilTest;
                            cell.ShowSeparator = false;
                            this._cells.Add(cell);
                            alternate = !alternate;
                        }
                    }
                    break;
                default:
                    {
                        // Used for Common and every single-nutrient mode, so the listed tests are
                        // the same whichever nutrient is chosen; the mode only changes the screen
                        // opened on press.
                        List<ISoilTest> fieldSoilTests = FieldDB_Manager.FirstSoilTestsPerDay(_FieldDB, navigationState.DataContext).Where(t=>t.ImportType != "VRMR").ToList();
                        CRCell_SingleLabelAndValueButton cell = null;
                        for (int i = 0; i < fieldSoilTests.Count; i++)
                        {
                            cell = new CRCell_SingleLabelAndValueButton
                            {
                                label = ObvaTraDateTime.toObvaTraDateStringWithYear(fieldSoilTests[i].ImportDate),
                                value = "",
                                WrapLabel = true,
                                BGColor = (CRCell_Color)((alternate == true) ? 1 : 0),
                                ShowAccessory = true,
                                Tag = fieldSoilTests[i],
                                ShowSeparator = false
                            };
                            this._cells.Add(cell);
                            alternate = !alternate;
                        }
                    }
                    break;
            }
        }

        public ICommand ViewButtonPressed
        {
            get
            {
                // Each picker entry uses the enum name as both key and value.
                return new Command<Object>(delegate (Object Tag)
                {
                    //open up a picker to select the view mode
                    List<KeyValuePair<string, string>> theList = new List<KeyValuePair<string, string>> { };

                    foreach (var mode in System.Enum.GetValues(typeof(ViewModeType)))
                    {
                        theList.Add(new KeyValuePair<string, string>(mode.ToString(), mode.ToString()));

                    }

                    // For a named mode, the mode is changed and the list rebuilt only when it
                    // differs from the current one. Any other key, including "All", falls through
                    // to the final branch, which always switches to All and rebuilds.
                    navigationState.navigationCoordinator.DisplayPickerScreen(theList, "Filter View", false, new PickerChangedEvent(delegate (string Key, string Value)
                    {
                        if (Key == "Common")
                        {
                            if (ViewSelectionMode != ViewModeType.Common)
                            {
                                ViewSelectionMode = ViewModeType.Common;
                                ViewModeChanged();
                            }
                        }
                        else if (Key == "NO3")
                        {
                            if (ViewSelectionMode != ViewModeType.NO3)
                            {
                                ViewSelectionMode = ViewModeType.NO3;
                                ViewModeChanged();
                            }
                        }
                        else if (Key == "OMPercent")
                        {
                            if (ViewSelectionMode != ViewModeType.OMPercent)
                            {
                                ViewSelectionMode = ViewModeType.OMPercent;
                                ViewModeChanged();
                            }
                        }
                        else if (Key == "pH")
                        {
                            if (ViewSelectionMode != ViewModeType.pH)
                            {
                                ViewSelectionMode = ViewModeType.pH;
                                ViewModeChanged();
                            }
                        }
                        else if (Key == "P")
                        {
                            if (ViewSelectionMode != ViewModeType.P)
                            {
                                ViewSelectionMode = ViewModeType.P;
                                ViewModeChanged();
                            }
                        }
                        else if (Key == "P_Olsen")
                        {
                            if (ViewSelectionMode != ViewModeType.P_Olsen)
                            {
                                ViewSelectionMode = ViewModeType.P_Olsen;
                                ViewModeChanged();
                            }
                        }
                        else if (Key == "K")
                        {
                            if (ViewSelectionMode != ViewModeType.K)
                            {
                                ViewSelectionMode = ViewModeType.K;
                                ViewModeChanged();
                            }
                        }
                        else if (Key == "S")
                        {
                            if (ViewSelectionMode != ViewModeType.S)
                            {
                                ViewSelectionMode = ViewModeType.S;
                                ViewModeChanged();
                            }
                        }
                        else if (Key == "Cl")
                        {
                            if (ViewSelectionMode != ViewModeType.Cl)
                            {
                                ViewSelectionMode = ViewModeType.Cl;
                                ViewModeChanged();
                            }
                        }
                        else if (Key == "Zn")
                        {
                            if (ViewSelectionMode != ViewModeType.Zn)
                            {
                                ViewSelectionMode = ViewModeType.Zn;
                                ViewModeChanged();
                            }
                        }
                        else if (Key == "Cu")
                        {
                            if (ViewSelectionMode != ViewModeType.Cu)
                            {
                                ViewSelectionMode = ViewModeType.Cu;
                                ViewModeChanged();
                            }
                        }
                        else if (Key == "B")
                        {
                            if (ViewSelectionMode != ViewModeType.B)
                            {
                                ViewSelectionMode = ViewModeType.B;
                                ViewModeChanged();
                            }
                        }
                        else if (Key == "Salinity")
                        {
                            if (ViewSelectionMode != ViewModeType.Salinity)
                            {
                                ViewSelectionMode = ViewModeType.Salinity;
                                ViewModeChanged();
                            }
                        }
                        else if (Key == "NO3SubSoil")
                        {
                            if (ViewSelectionMode != ViewModeType.NO3SubSoil)
                            {
                                ViewSelectionMode = ViewModeType.NO3SubSoil;
                                ViewModeChanged();
                            }
                        }
                        else //All (every date, every nutrient)
                        {
                            ViewSelectionMode = ViewModeType.All;
                            ViewModeChanged();
                        }
                    }
                    ));
                });
            }
        }

        /// <summary>
        /// The button text is updated before RefreshData, so both reflect the new mode.
        /// </summary>
        private void ViewModeChanged()
        {
            RightButtonText = " View: " + ViewSelectionMode.ToString() + " ";
            RefreshData();
        }

        public ICommand CellPressed
        {
            get
            {
                // Only tags that are ISoilTest are handled. All opens the full view of the test,
                // and any other mode passes its name (for example "Common" or "pH") as the
                // nutrient to show.
                return new Command<Object>(async delegate (Object Tag)
                {
                    if (Tag is ISoilTest)
                    {
                        var soilTest = (ISoilTest)Tag;
                        if (this.ViewSelectionMode == ViewModeType.All)
                        {
                            await navigationState.navigationCoordinator.DisplaySoilTestViewOnlyScreen(soilTest); //navigate to the soil test view only screen (all soil tests no nutrients)
                        }
                        else
                        {
                            await navigationState.navigationCoordinator.DisplaySoilTestByNutrientViewOnlyScreen(soilTest, this.ViewSelectionMode.ToString());
                        }
                    }
                });
            }
        }
    }
}
