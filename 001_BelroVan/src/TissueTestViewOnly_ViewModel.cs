/*
 * Shows one tissue test record read-only. The constructor stores the record, resolves its field
 * and calls RefreshData, which fills the bound header properties (field area, import date,
 * importer name) and appends a "Nutrients" section header followed by label/value cells. The cells
 * come in four fixed groups: measured values, interpretations, low bounds and high bounds. Each
 * group walks the same thirteen nutrients in the same order, Ca, Cl, K, Mg, N, Na, P, S, then B,
 * Cu, Fe, Mn, Zn. A value is shown only if StripOutZeros keeps it, and FormatDouble then renders
 * it with one decimal, so at most 52 nutrient cells follow the header.
 */
using System;
using System.Globalization;
using RenraTec.Models;
using BelroVan;
using Xamarin.Forms;

namespace BelroVan
{
    public class TissueTestViewOnly_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// The record being shown. RefreshData reads every displayed value from it.
        /// </summary>
        TissueTestDB _TissueTestDB;
        public string _UserID = Guid.Empty.ToString();
        public string ImportedBy { get => _ImportedBy; set { _ImportedBy = value; OnPropertyChanged("ImportedBy"); } }
        public string TissueTestFieldArea { get => _TissueTestFieldArea; set { _TissueTestFieldArea = value; OnPropertyChanged("TissueTestFieldArea"); } }

        // Details
        bool alternate;
        string _ImportedBy;
        /// <summary>
        /// Starts as an empty string; RefreshData replaces it with the field area of the record's
        /// field-area entry.
        /// </summary>
        string _TissueTestFieldArea = "";

        public string ScreenTitle { get { return "View Tissue Test "; } }
        private FieldDB fieldDB;
        public FieldDB Field
        {
            get { return fieldDB; }
            set
            {
                fieldDB = value;
                OnPropertyChanged("Field");
            }
        }
        private string importedDate;
        public string ImportedDate
        {
            get { return importedDate; }
            set
            {
                importedDate = value;
                OnPropertyChanged("ImportedDate");
            }
        }


        /// <summary>
        /// Field is resolved here, before RefreshData, and RefreshData itself never sets Field.
        /// </summary>
        public TissueTestViewOnly_ViewModel(NavigationState navigationState, TissueTestDB _args) : base(navigationState)
        {
            _TissueTestDB = _args;
            // With a null record, Field keeps its default null and RefreshData adds no cells, so
            // the screen shows no nutrients.
            if (_TissueTestDB != null)
            {
                Field = TissueTestDB_Manager.FieldDB(_TissueTestDB);
            }
            RefreshData();
        }


        /// <summary>
        /// Sets the three header properties first, then adds the header cell and the four nutrient
        /// groups in a fixed order.
        /// </summary>
        public override void RefreshData()
        {
            if (_TissueTestDB != null)
            {
                // The field area is not on the test record itself; it comes from a separate record
                // that is looked up from the test.
                TissueTestFieldAreaDB TissueTestFieldAreaDB = TissueTestDB_Manager.TissueTestFieldArea(_TissueTestDB);
                TissueTestFieldArea = TissueTestFieldAreaDB.fieldArea;

                // The "MMM dd, yyyy" pattern uses the current culture's abbreviated month names,
                // so the text changes with the device language.
                ImportedDate = _TissueTestDB.importDate.ToString("MMM dd, yyyy");
                string session = _TissueTestDB.importedByFarmContactID;

                // The importer name is looked up only when an importer contact ID is set.
                // ImportedBy keeps its previous value if either the farm contact or its contact
                // record is not found.
                if( session != Guid.Empty.ToString())
                {
                    FarmContactDB contact = FarmContactDB_Manager.getFarmContact(_TissueTestDB.importedByFarmContactID);
                    if (contact != null)
                    {
                        ContactDB tdb = FarmContactDB_Manager.ContactDB(contact);
                        if (tdb != null)
                        {
                            ImportedBy = ContactDB_Manager.FullName(tdb);
                        }
                    }
                }

                // NUTRIENTS
                CRCell_SectionHeader sh = new CRCell_SectionHeader();
                // One header comes before all four groups, and the groups have no headers of their
                // own. Only the "Interp", "Low" and "High" words in the labels tell the groups
                // apart.
                sh.title = "Nutrients";
                this._cells.Add(sh);

                // Per c
                string Ca_per = StripOutZeros(_TissueTestDB.ca_Percent);
                // Measured-value group. Each check drops any value that StripOutZeros blanks, so a
                // nutrient whose stored value is "0" gets no row at all rather than a 0.0 row.
                if (Ca_per != "")
                {
                    // Ca through S use the percent fields and carry "%" labels. From B onward, the
                    // same group reads the ppm fields.
                    AddNutrientCell("Ca %", Ca_per);
                }

                string Cl_per = StripOutZeros(_TissueTestDB.cl_Percent);
                if (Cl_per != "")
                {
                    AddNutrientCell("Cl %", Cl_per);
                }

                string K_per = StripOutZeros(_TissueTestDB.k_Percent);
                if (K_per != "")
                {
                    AddNutrientCell("K %", K_per);
                }

                string Mg_per = StripOutZeros(_TissueTestDB.mg_Percent);
                if (Mg_per != "")
                {
                    AddNutrientCell("Mg %", Mg_per);
                }

                string N_per = StripOutZeros(_TissueTestDB.n_Percent);
                if (N_per != "")
                {
                    AddNutrientCell("N %", N_per);
                }

                string Na_per = StripOutZeros(_TissueTestDB.na_Percent);
                if (Na_per != "")
                {
                    AddNutrientCell("Na %", Na_per);
                }

                string P_per = StripOutZeros(_TissueTestDB.p_Percent);
                if (P_per != "")
                {
                    AddNutrientCell("P %", P_per);
                }

                string S_per = StripOutZeros(_TissueTestDB.s_Percent);
                if (S_per != "")
                {
                    AddNutrientCell("S %", S_per);
                }

                // From here the value group reads the ppm fields. The variable names keep the _per
                // suffix, but the labels say ppm.
                string B_per = StripOutZeros(_TissueTestDB.b_ppm);
                if (B_per != "")
                {
                    AddNutrientCell("B ppm", B_per);
                }

                string Cu_per = StripOutZeros(_TissueTestDB.cu_ppm);
                if (Cu_per != "")
                {
                    AddNutrientCell("Cu ppm", Cu_per);
                }

                string Fe_per = StripOutZeros(_TissueTestDB.fe_ppm);
                if (Fe_per != "")
                {
                    AddNutrientCell("Fe ppm", Fe_per);
                }

                string Mn_per = StripOutZeros(_TissueTestDB.mn_ppm);
                if (Mn_per != "")
                {
                    AddNutrientCell("Mn ppm", Mn_per);
                }

                string Zn_per = StripOutZeros(_TissueTestDB.zn_ppm);
                if (Zn_per != "")
                {
                    AddNutrientCell("Zn ppm", Zn_per);
                }


                // Interp
                string Ca_interp = StripOutZeros(_TissueTestDB.ca_Interp);
                // Interpretation group: the same thirteen nutrients in the same order, read from
                // the _Interp fields. These values go through the same one-decimal numeric
                // formatting as the measured values.
                if (Ca_interp != "")
                {
                    AddNutrientCell("Ca Interp", Ca_interp);
                }

                string Cl_interp = StripOutZeros(_TissueTestDB.cl_Interp);
                if (Cl_interp != "")
                {
                    AddNutrientCell("Cl Interp", Cl_interp);
                }

                string K_interp = StripOutZeros(_TissueTestDB.k_Interp);
                if (K_interp != "")
                {
                    AddNutrientCell("K Interp", K_interp);
                }

                string Mg_interp = StripOutZeros(_TissueTestDB.mg_Interp);
                if (Mg_interp != "")
                {
                    AddNutrientCell("Mg Interp", Mg_interp);
                }

                string N_interp = StripOutZeros(_TissueTestDB.n_Interp);
                if (N_interp != "")
                {
                    AddNutrientCell("N Interp", N_interp);
                }

                string Na_interp = StripOutZeros(_TissueTestDB.na_Interp);
                if (Na_interp != "")
                {
                    AddNutrientCell("Na Interp", Na_interp);
                }

                string P_interp = StripOutZeros(_TissueTestDB.p_Interp);
                if (P_interp != "")
                {
                    AddNutrientCell("P Interp", P_interp);
                }

                string S_interp = StripOutZeros(_TissueTestDB.s_Interp);
                if (S_interp != "")
                {
                    AddNutrientCell("S Interp", S_interp);
                }

                string B_interp = StripOutZeros(_TissueTestDB.b_Interp);
                if (B_interp != "")
                {
                    AddNutrientCell("B Interp", B_interp);
                }

                string Cu_interp = StripOutZeros(_TissueTestDB.cu_Interp);
                if (Cu_interp != "")
                {
                    AddNutrientCell("Cu Interp", Cu_interp);
                }

                string Fe_interp = StripOutZeros(_TissueTestDB.fe_Interp);
                if (Fe_interp != "")
                {
                    AddNutrientCell("Fe Interp", Fe_interp);
                }

                string Mn_interp = StripOutZeros(_TissueTestDB.mn_Interp);
                if (Mn_interp != "")
                {
                    AddNutrientCell("Mn Interp", Mn_interp);
                }

                string Zn_interp = StripOutZeros(_TissueTestDB.zn_Interp);
                if (Zn_interp != "")
                {
                    AddNutrientCell("Zn Interp", Zn_interp);
                }

                // lows
                string Ca_per_Low = StripOutZeros(_TissueTestDB.ca_Percent_Low);
                // Low-bound group, in the same order and with the same filtering, read from the
                // _Percent_Low and _ppm_Low fields.
                if (Ca_per_Low != "")
                {
                    AddNutrientCell("Ca % Low", Ca_per_Low);
                }

                string Cl_per_Low = StripOutZeros(_TissueTestDB.cl_Percent_Low);
                if (Cl_per_Low != "")
                {
                    AddNutrientCell("Cl % Low", Cl_per_Low);
                }

                string K_per_Low = StripOutZeros(_TissueTestDB.k_Percent_Low);
                if (K_per_Low != "")
                {
                    AddNutrientCell("K % Low", K_per_Low);
                }

                string Mg_per_Low = StripOutZeros(_TissueTestDB.mg_Percent_Low);
                if (Mg_per_Low != "")
                {
                    AddNutrientCell("Mg % Low", Mg_per_Low);
                }

                string N_per_Low = StripOutZeros(_TissueTestDB.n_Percent_Low);
                if (N_per_Low != "")
                {
                    AddNutrientCell("N % Low", N_per_Low);
                }

                string Na_per_Low = StripOutZeros(_TissueTestDB.na_Percent_Low);
                if (Na_per_Low != "")
                {
                    AddNutrientCell("Na % Low", Na_per_Low);
                }

                string P_per_Low = StripOutZeros(_TissueTestDB.p_Percent_Low);
                if (P_per_Low != "")
                {
                    AddNutrientCell("P % Low", P_per_Low);
                }

                string S_per_Low = StripOutZeros(_TissueTestDB.s_Percent_Low);
                if (S_per_Low != "")
                {
                    AddNutrientCell("S % Low", S_per_Low);
                }

                string B_per_Low = StripOutZeros(_TissueTestDB.b_ppm_Low);
                if (B_per_Low != "")
                {
                    AddNutrientCell("B ppm Low", B_per_Low);
                }

                string Cu_per_Low = StripOutZeros(_TissueTestDB.cu_ppm_Low);
                if (Cu_per_Low != "")
                {
                    AddNutrientCell("Cu ppm Low", Cu_per_Low);
                }

                string Fe_per_Low = StripOutZeros(_TissueTestDB.fe_ppm_Low);
                if (Fe_per_Low != "")
                {
                    AddNutrientCell("Fe ppm Low", Fe_per_Low);
                }

                string Mn_per_Low = StripOutZeros(_TissueTestDB.mn_ppm_Low);
                if (Mn_per_Low != "")
                {
                    AddNutrientCell("Mn ppm Low", Mn_per_Low);
                }

                string Zn_per_Low = StripOutZeros(_TissueTestDB.zn_ppm_Low);
                if (Zn_per_Low != "")
                {
                    AddNutrientCell("Zn ppm Low", Zn_per_Low);
                }


                // hi
                string Ca_per_hi = StripOutZeros(_TissueTestDB.ca_Percent_High);
                // High-bound group, in the same order and with the same filtering, read from the
                // _High fields. It is the last block; nothing is added after it.
                if (Ca_per_hi != "")
                {
                    AddNutrientCell("Ca % High", Ca_per_hi);
                }

                string Cl_per_hi = StripOutZeros(_TissueTestDB.cl_Percent_High);
                if (Cl_per_hi != "")
                {
                    AddNutrientCell("Cl % High", Cl_per_hi);
                }

                string K_per_hi = StripOutZeros(_TissueTestDB.k_Percent_High);
                if (K_per_hi != "")
                {
                    AddNutrientCell("K % High", K_per_hi);
                }

                string Mg_per_hi = StripOutZeros(_TissueTestDB.mg_Percent_High);
                if (Mg_per_hi != "")
                {
                    AddNutrientCell("Mg % High", Mg_per_hi);
                }

                string N_per_hi = StripOutZeros(_TissueTestDB.n_Percent_High);
                if (N_per_hi != "")
                {
                    AddNutrientCell("N % High", N_per_hi);
                }

                string Na_per_hi = StripOutZeros(_TissueTestDB.na_Percent_High);
                if (Na_per_hi != "")
                {
                    AddNutrientCell("Na % High", Na_per_hi);
                }

                string P_per_hi = StripOutZeros(_TissueTestDB.p_Percent_High);
                if (P_per_hi != "")
                {
                    AddNutrientCell("P % High", P_per_hi);
                }

                string S_per_hi = StripOutZeros(_TissueTestDB.s_Percent_High);
                if (S_per_hi != "")
                {
                    AddNutrientCell("S % High", S_per_hi);
                }

                string B_per_hi = StripOutZeros(_TissueTestDB.b_ppm_High);
                if (B_per_hi != "")
                {
                    AddNutrientCell("B ppm High", B_per_hi);
                }

                string Cu_per_hi = StripOutZeros(_TissueTestDB.cu_ppm_High);
                if (Cu_per_hi != "")
                {
                    AddNutrientCell("Cu ppm High", Cu_per_hi);
                }

                string Fe_per_hi = StripOutZeros(_TissueTestDB.fe_ppm_High);
                if (Fe_per_hi != "")
                {
                    AddNutrientCell("Fe ppm High", Fe_per_hi);
                }

                string Mn_per_hi = StripOutZeros(_TissueTestDB.mn_ppm_High);
                if (Mn_per_hi != "")
                {
                    AddNutrientCell("Mn ppm High", Mn_per_hi);
                }

                string Zn_per_hi = StripOutZeros(_TissueTestDB.zn_ppm_High);
                if (Zn_per_hi != "")
                {
                    AddNutrientCell("Zn ppm High", Zn_per_hi);
                }

            } // ende if _TissueTestDB != null
        } // ende RefreshData

        /// <summary>
        /// Appends in call order, so the on-screen row order is exactly the order of the calls in
        /// RefreshData. Every value, interpretations included, is reformatted here to one decimal
        /// place.
        /// </summary>
        private void AddNutrientCell(string nutrientLabel, string nutrientValue)
        {
            CRCell_LabelAndValue CellNutrient = new CRCell_LabelAndValue();
            CellNutrient.Label = nutrientLabel;
            CellNutrient.Value = FormatDouble(nutrientValue, "{0:0.0}");
            this._cells.Add(CellNutrient);
            alternate = !alternate;
        }

        //******************************************************************************

        string StripOutZeros(string inString)
        {
            // Only three exact spellings count as empty: "", "0" and "0.0". Others such as "0.00"
            // or "00" are returned unchanged and later display as 0.0. A null input also passes
            // through, because null does not equal "".
            if (inString == "") return "";
            if (inString == "0") return "";
            if (inString == "0.0") return "";
            return inString;
        }

        // Standard call to format a double
        string FormatDouble(string doubleString, string doubleformat)
        {
            // Parses with the invariant culture, so the decimal mark must be '.', and
            // NumberStyles.Any also accepts group separators: "1,200" parses as 1200 and shows as
            // "1200.0". Any text that fails to parse, null included, becomes 0 and shows as "0.0".
            double d = 0.0;
            if (!double.TryParse(doubleString, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                d = 0;
            // The format is applied with the current culture. On a device whose decimal separator
            // is a comma, "2.46" shows as "2,5"; with a period it shows as "2.5".
            return String.Format(doubleformat, d);
        }
    } // ende class TissueTestViewOnly_ViewModel
} // ende namespace
