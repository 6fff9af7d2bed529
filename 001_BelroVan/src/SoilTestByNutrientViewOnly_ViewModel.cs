/*
 * Builds a read-only view of one soil test's results, either for a single nutrient or for a fixed
 * set of common nutrients, as label/value cells grouped by nutrient name in NutrientCells. The
 * constructor stores the arguments and calls RefreshData. RefreshData fills the field name, import
 * date and importer name from the test, then asks SoilTestDB_Manager for the tests to list for
 * each nutrient. Each listed test gives at most one cell: its label is the test's field area and
 * its value is the nutrient reading, dropped when StripOutZeros blanks it and otherwise formatted
 * by FormatDouble. In Common mode each nutrient's values are buffered first, so the phosphorus and
 * chloride sections can be shown or left out as a whole.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Xamarin.Forms;

using RenraTec.Models;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
    /// <summary>
    /// Carries the chosen soil test and a nutrient name into the view model. The nutrient must
    /// exactly match one of the names RefreshData compares against, or be "Common", for any cells
    /// to appear.
    /// </summary>
    public class SoilTestByNutrientViewOnly_Args
    {
        public ISoilTest soilTest { get; set; }
        public string nutrient { get; set; }

        public SoilTestByNutrientViewOnly_Args() { }
    }

    public class SoilTestByNutrientViewOnly_ViewModel : ViewModel_Base
	{
        // Debug trace of the refresh.
        private static void LOG(string message)
        {
            // The null-conditional call means nothing is logged while Global.Logger is null.
            Global.Logger?.LogDebug(message);
        }

        public string ScreenTitle
        {
            // Appends the nutrient name, giving for example "View Soil Test - pH" or "View Soil
            // Test - Common".
            get { return "View Soil Test - " + _Nutrient; }
        }

        private ISoilTest soilTest;
        public string _UserID; //this is the user ID of the user who imported the soil test

        private string _Nutrient; //the nutrient to view

        private Boolean alternate;

        private SoilTestByNutrientViewOnly_Args args;
        
        private string fieldName;
        public string FieldName
        {
            get { return fieldName; }
            set { fieldName = value; OnPropertyChanged("FieldName"); }
        }
        
        private DateTime importDate;
        public DateTime ImportDate
        {
            get { return importDate; }
            set { importDate = value; OnPropertyChanged("ImportDate"); }
        }
        
        private string importedBy;
        public string ImportedBy
        {
            get { return importedBy; }
            set { importedBy = value; OnPropertyChanged("ImportedBy"); }
        }
        /// <summary>
        /// Maps each nutrient name to its cells, one per listed test. AddNutrientCell adds keys
        /// straight to this dictionary, so only the per-key ObservableCollections raise change
        /// events; assigning the property itself is what raises NutrientCells.
        /// </summary>
        private Dictionary<string, ObservableCollection<CRCell_LabelAndValue> > nutrientCells;
        public Dictionary<string, ObservableCollection<CRCell_LabelAndValue>> NutrientCells
        {
            get { return nutrientCells; }
            set { nutrientCells = value; OnPropertyChanged("NutrientCells"); }
        }

        /// <summary>
        /// Defaults are set before RefreshData runs, so the title, user ID and dictionary are never
        /// null, even when _args is null.
        /// </summary>
        public SoilTestByNutrientViewOnly_ViewModel(NavigationState navigationState, SoilTestByNutrientViewOnly_Args _args) : base(navigationState)
        {
            _UserID = Guid.Empty.ToString();
            _Nutrient = "";
            NutrientCells = new Dictionary<string, ObservableCollection<CRCell_LabelAndValue>>();
            args = _args;
            RefreshData();
        }

        public override void RefreshData()
        {
            // With null args the soil test stays null, so the whole block below is skipped and the
            // header properties and cells keep their current values.
            if (args != null)
            {
                this.soilTest = args.soilTest;
                this._Nutrient = args.nutrient;
            }
            else
            {
                this.soilTest = null;
                this._Nutrient = "";
            }

            if (this.soilTest != null)
            {
                // The field is looked up by the string form of the test's FieldID. When no field
                // is found, FieldName keeps its previous value, which starts out null.
                var fieldDB = FieldDB_Manager.getField(this.soilTest.FieldID.ToString());
                if (fieldDB != null)
                {
                    FieldName = fieldDB.fieldName;
                }

                var importDate = this.soilTest.ImportDate;
                ImportDate = this.soilTest.ImportDate;

                // Guid.Empty means no importer is recorded. Otherwise the name needs two lookups,
                // farm contact and then contact, and ImportedBy is set only when both return a
                // record.
                if (this.soilTest.ImportedByFarmContactID != Guid.Empty)
                {
                    var farmContactDB = FarmContactDB_Manager.getFarmContact(this.soilTest.ImportedByFarmContactID.ToString());
                    if (farmContactDB != null)
                    {
                        var contactDB = FarmContactDB_Manager.ContactDB(farmContactDB);
                        if (contactDB != null)
                        {
                            ImportedBy = ContactDB_Manager.FullName(contactDB);
                        }
                    }
                }

                
                // Every name other than "Common" is handled as a single nutrient key.
                // String.Equals is ordinal and case-sensitive, so "ph" matches no branch below and
                // adds no cells.
                if (this._Nutrient.Equals("Common") == false)
                {
                    // Each test in the returned list yields at most one cell under the nutrient
                    // key, in list order.
                    List<ISoilTest> mySoilTests = SoilTestDB_Manager.SoilTestsByNutrientAndDate(this.soilTest, navigationState.DataContext, this._Nutrient);
                    for (int i = 0; i < mySoilTests.Count; i++)
                    {
                        var st = mySoilTests[i];

                        // A missing field area leaves the label as an empty string rather than
                        // skipping the test.
                        var stArea = SoilTestFieldAreaDB_Manager.getSoilTestFieldArea(st.SoilTestFieldAreaID.ToString());
                        string fieldArea = "";
                        if (stArea != null)
                        {
                            fieldArea = stArea.fieldArea;
                        }

                        // The format chosen for each nutrient sets the shown precision: whole
                        // numbers for NO3, P, P_Olsen, K, S, Cl and NO3SubSoil, one decimal for
                        // OMPercent and pH, and two decimals for Zn, Cu, B and Salinity. For
                        // example, a pH of "6.43" is shown as "6.4 ".
                        if (this._Nutrient.Equals("NO3"))
                        {
                            var nitrate = this.StripOutZeros(st.NO3);
                            if (nitrate != "")
                            {
                                this.AddNutrientCell(this._Nutrient, fieldArea, nitrate, "{0:0}");
                            }
                        }
                        if (this._Nutrient.Equals("OMPercent"))
                        {
                            var OMPercent = this.StripOutZeros(st.OMPercent);
                            if (OMPercent != "")
                            {
                                this.AddNutrientCell(this._Nutrient, fieldArea, OMPercent, "{0:0.0}");
                            }
                        }
                        if (this._Nutrient.Equals("pH"))
                        {
                            var pH = this.StripOutZeros(st.pH);
                            if (pH != "")
                            {
                                this.AddNutrientCell(this._Nutrient, fieldArea, pH, "{0:0.0}");
                            }
                        }
                        if (this._Nutrient.Equals("P"))
                        {
                            var P = this.StripOutZeros(st.P);
                            if (P != "")
                            {
                                this.AddNutrientCell(this._Nutrient, fieldArea, P, "{0:0}");
                            }
                        }
                        if (this._Nutrient.Equals("P_Olsen"))
                        {
                            var P_Olsen = this.StripOutZeros(st.P_Olsen);
                            if (P_Olsen != "")
                            {
                                this.AddNutrientCell(this._Nutrient, fieldArea, P_Olsen, "{0:0}");
                            }
                        }
                        if (this._Nutrient.Equals("K"))
                        {
                            var K = this.StripOutZeros(st.K);
                            if (K != "")
                            {
                                this.AddNutrientCell(this._Nutrient, fieldArea, K, "{0:0}");
                            }
                        }
                        if (this._Nutrient.Equals("S"))
                        {
                            var S = this.StripOutZeros(st.S);
                            if (S != "")
                            {
                                this.AddNutrientCell(this._Nutrient, fieldArea, S, "{0:0}");
                            }
                        }
                        if (this._Nutrient.Equals("Cl"))
                        {
                            var Cl = this.StripOutZeros(st.Cl);
                            if (Cl != "")
                            {
                                this.AddNutrientCell(this._Nutrient, fieldArea, Cl, "{0:0}");
                            }
                        }
                        if (this._Nutrient.Equals("Zn"))
                        {
                            var Zn = this.StripOutZeros(st.Zn);
                            if (Zn != "")
                            {
                                this.AddNutrientCell(this._Nutrient, fieldArea, Zn, "{0:0.00}");
                            }
                        }
                        if (this._Nutrient.Equals("Cu"))
                        {
                            var Cu = this.StripOutZeros(st.Cu);
                            if (Cu != "")
                            {
                                this.AddNutrientCell(this._Nutrient, fieldArea, Cu, "{0:0.00}");
                            }
                        }
                        if (this._Nutrient.Equals("B"))
                        {
                            var B = this.StripOutZeros(st.B);
                            if (B != "")
                            {
                                this.AddNutrientCell(this._Nutrient, fieldArea, B, "{0:0.00}");
                            }
                        }
                        if (this._Nutrient.Equals("Salinity"))
                        {
                            var Salinity = this.StripOutZeros(st.Salinity);
                            if (Salinity != "")
                            {
                                this.AddNutrientCell(this._Nutrient, fieldArea, Salinity, "{0:0.00}");
                            }
                        }
                        if (this._Nutrient.Equals("NO3SubSoil"))
                        {
                            var NO3Subsoil = this.StripOutZeros(st.NO3SubSoil);
                            if (NO3Subsoil != "")
                            {
                                this.AddNutrientCell(this._Nutrient, fieldArea, NO3Subsoil, "{0:0}");
                            }
                        }
                        alternate = !alternate;
                    }
                }
                else
                {
                    // Enum.GetValues returns the members ordered by value, here 0 to 7 in
                    // declaration order. P_Olsen is therefore always processed before P, which the
                    // flag below relies on.
                    var viewModeTypeValues = System.Enum.GetValues(typeof(NPKSOMSalinity_ViewModeType));
                    // Set once any test has a non-blank P_Olsen value, and kept across all later
                    // modes. The decision for P, which comes after P_Olsen, can therefore read it.
                    bool P_Olsen_since_no_P_Olsen = false;
                    foreach (NPKSOMSalinity_ViewModeType mode in viewModeTypeValues)
                    {
                        string nutrientMode = mode.ToString();
                        var LOG_TAG = "SoilTestByNutrientViewOnly_ViewModel::RefreshData() - "; LOG(LOG_TAG + "Nutrient - " + nutrientMode);
                        // This local list shadows the class's nutrientCells field inside the loop.
                        // Values are buffered here and only copied into NutrientCells once the
                        // section decision below has been made.
                        List<NutrientCellStruct> nutrientCells = new List<NutrientCellStruct>();
                        List<ISoilTest> mySoilTests = SoilTestDB_Manager.SoilTestsByNutrientAndDate(this.soilTest, navigationState.DataContext, nutrientMode);
                        if (mySoilTests.Count > 0)
                        {
                            for (int i = 0; i < mySoilTests.Count; i++)
                            {
                                var st = mySoilTests[i];

                                var stArea = SoilTestFieldAreaDB_Manager.getSoilTestFieldArea(st.SoilTestFieldAreaID.ToString());
                                string fieldArea = "";
                                if (stArea != null)
                                {
                                    fieldArea = stArea.fieldArea;
                                }

                                // Only the eight enum members are checked in Common mode, so pH,
                                // Zn, Cu, B and NO3SubSoil never appear in this view.
                                if (nutrientMode.Equals("NO3"))
                                {
                                    var nitrate = this.StripOutZeros(st.NO3);
                                    if (nitrate != "")
                                    {
                                        nutrientCells.Add(new NutrientCellStruct(fieldArea, nitrate, "{0:0}"));
                                    }
                                }
                                if (nutrientMode.Equals("OMPercent"))
                                {
                                    var OMPercent = this.StripOutZeros(st.OMPercent);
                                    if (OMPercent != "")
                                    {
                                        nutrientCells.Add(new NutrientCellStruct(fieldArea, OMPercent, "{0:0.0}"));
                                    }
                                }
                                if (nutrientMode.Equals("P_Olsen"))
                                {
                                    var P_Olsen = this.StripOutZeros(st.P_Olsen);
                                    if (P_Olsen != "")
                                    {
                                        nutrientCells.Add(new NutrientCellStruct(fieldArea, P_Olsen, "{0:0}"));
                                        // Records that P_Olsen data exists, which hides the P
                                        // section later in the loop.
                                        P_Olsen_since_no_P_Olsen = true;
                                    }
                                }
                                if (nutrientMode.Equals("P"))
                                {
                                    var P = this.StripOutZeros(st.P);
                                    if (P != "")
                                    {
                                        nutrientCells.Add(new NutrientCellStruct(fieldArea, P, "{0:0}"));
                                    }
                                }
                                if (nutrientMode.Equals("K"))
                                {
                                    var K = this.StripOutZeros(st.K);
                                    if (K != "")
                                    {
                                        nutrientCells.Add(new NutrientCellStruct(fieldArea, K, "{0:0}"));
                                    }
                                }
                                if (nutrientMode.Equals("S"))
                                {
                                    var S = this.StripOutZeros(st.S);
                                    if (S != "")
                                    {
                                        nutrientCells.Add(new NutrientCellStruct(fieldArea, S, "{0:0}"));
                                    }
                                }
                                if (nutrientMode.Equals("Cl"))
                                {
                                    var Cl = this.StripOutZeros(st.Cl);
                                    if (Cl != "")
                                    {
                                        nutrientCells.Add(new NutrientCellStruct(fieldArea, Cl, "{0:0}"));
                                    }
                                }
                                if (nutrientMode.Equals("Salinity"))
                                {
                                    var Salinity = this.StripOutZeros(st.Salinity);
                                    if (Salinity != "")
                                    {
                                        nutrientCells.Add(new NutrientCellStruct(fieldArea, Salinity, "{0:0.00}"));
                                    }
                                }
                            }
                        }
                        // Decides whether the section appears. P_Olsen appears only if it has
                        // values. P appears only when no P_Olsen value was found. Cl appears only
                        // if it has values. Every other mode always appears. For example, with
                        // P_Olsen "12" and P "30", only P_Olsen is shown; with P_Olsen blank
                        // everywhere, P is shown instead.
                        if ( (nutrientMode == NPKSOMSalinity_ViewModeType.P_Olsen.ToString() && P_Olsen_since_no_P_Olsen ) || ( nutrientMode == NPKSOMSalinity_ViewModeType.P.ToString() && !P_Olsen_since_no_P_Olsen ) || ( nutrientMode == NPKSOMSalinity_ViewModeType.Cl.ToString() && nutrientCells.Count > 0)  || ( nutrientMode != NPKSOMSalinity_ViewModeType.P_Olsen.ToString() && nutrientMode != NPKSOMSalinity_ViewModeType.P.ToString() && nutrientMode != NPKSOMSalinity_ViewModeType.Cl.ToString()) )
                        {
                            if (nutrientCells.Count > 0)
                            {
                                foreach (var nutrientCell in nutrientCells)
                                {
                                    this.AddNutrientCell(nutrientMode, nutrientCell.nutrientLabel, nutrientCell.nutrientValue, nutrientCell.decimalFormat);
                                }
                            }
                            else
                            {
                                // Reached for a shown section with no buffered values, such as an
                                // empty K list, or an empty P list when there is also no P_Olsen
                                // data.
                                this.AddTestResultsNotAvailableCell();
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Lists the nutrients shown in Common mode, in the order they are processed. The names
        /// double as dictionary keys and as nutrient strings passed to SoilTestDB_Manager.
        /// </summary>
        private enum NPKSOMSalinity_ViewModeType : int
        {
            NO3 = 0,
            P_Olsen,
            P,
            K,
            S,
            Cl,
            OMPercent,
            Salinity
        };

        /// <summary>
        /// Holds one pending cell (field area label, raw value string, format) between reading a
        /// test and deciding whether its section is shown.
        /// </summary>
        private class NutrientCellStruct
        {
            public string nutrientLabel = "";
            public string nutrientValue = "";
            public string decimalFormat = "";

            public NutrientCellStruct(string nutrientLabel, string nutrientValue, string decimalFormat)
            {
                this.nutrientLabel = nutrientLabel;
                this.nutrientValue = nutrientValue;
                this.decimalFormat = decimalFormat;
            }
        }

        /// <summary>
        /// Formats the value, wraps it in a label/value cell and appends it to the collection for
        /// the key. The collection is created on first use, so cells under a key stay in insertion
        /// order. Any exception is caught and ignored, in which case that cell is not added.
        /// </summary>
        private void AddNutrientCell(string key, string nutrientLabel, string nutrientValue, string decimalFormat)
        {
            try
            {
                CRCell_LabelAndValue cell = new CRCell_LabelAndValue
                {
                    Label = nutrientLabel,
                    Value = this.FormatDouble(nutrientValue, decimalFormat) + " " //if we don't add the space CR_LabelAndValueCell will not display
                };
                ObservableCollection<CRCell_LabelAndValue> keyValue;
                //see if key exists
                bool exists = this.NutrientCells.TryGetValue(key, out keyValue);
                if (!exists)
                {
                    keyValue = new ObservableCollection<CRCell_LabelAndValue>();
                    this.NutrientCells[key] = keyValue;
                }
                //add this individual cell to the key array
                keyValue.Add(cell);
            }
            catch (Exception)
            {

            }

            alternate = !alternate;
        }

        private void AddTestResultsNotAvailableCell()
        {
        }

        /// <summary>
        /// Blanks only the exact strings "", "0" and "0.0". Any other text passes through
        /// unchanged, so "0.00" or " 0" still produce a cell, for example "0.00 " under a
        /// two-decimal format.
        /// </summary>
        private string StripOutZeros(string inString)
        {
            if (inString == "")
            {
                return "";
            }
            if (inString == "0")
            {
                return "";
            }
            if (inString == "0.0")
            {
                return "";
            }
            return inString;
        }

        /// <summary>
        /// Parses with the invariant culture and NumberStyles.Any, so "." is the decimal point and
        /// "," a thousands separator: "1,200" parses to 1200. Text that fails to parse, such as
        /// "n/a", becomes 0. The output of string.Format follows the current culture, so "12.34"
        /// with "{0:0.0}" gives "12.3", or "12,3" under a comma-decimal culture.
        /// </summary>
        private string FormatDouble(string doubleString, string doubleformat)
        {
            double dbl = 0.0;
            if (!Double.TryParse(doubleString, NumberStyles.Any, CultureInfo.InvariantCulture, out dbl))
            {
                dbl = 0.0;
            }
            return string.Format(doubleformat, dbl);
        }
    }
}
