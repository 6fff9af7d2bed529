/*
 * Builds a read-only list of one soil test's results. The constructor stores the
 * SoilTestViewOnly_Args, creates the collections and calls RefreshData. RefreshData takes the test
 * from the args and fills the header properties (field name, field area, import date, importer)
 * through the database managers. It then walks the test's measurements in a fixed order: each goes
 * through StripOutZeros, and each one that survives becomes a label and value cell through
 * AddNutrientCell, which can reformat numbers with FormatDouble and appends to the inherited
 * _cells list. With no test, RefreshData navigates back instead.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RenraTec.Models;
using Xamarin.Forms;

namespace BelroVan
{
    public class SoilTestViewOnly_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// Reloaded from args on every RefreshData; null means there is nothing to show.
        /// </summary>
        private ISoilTest soilTest = null;

        public string _UserID = (Guid.Empty).ToString();
        private bool alternate = false;
        private string _SoilTestFieldArea = "";
        private string fieldName;
        /// <summary>
        /// Holds DateTime's default value until a test is loaded.
        /// </summary>
        private DateTime importDate = new DateTime();
        private string importedBy;
        /// <summary>
        /// Keyed by label text. RefreshData clears it on each run, while the nutrient rows
        /// themselves are appended to _cells.
        /// </summary>
        private Dictionary<string, ObservableCollection<CRCell_LabelAndValue>> nutrientCells;

        public string SoilTestFieldArea
        {
            get { return _SoilTestFieldArea; }
            set
            {
                _SoilTestFieldArea = value;
                OnPropertyChanged("SoilTestFieldArea");
            }
        }

        public string FieldName
        {
            get { return fieldName; }
            set
            {
                fieldName = value;
                OnPropertyChanged("FieldName");
            }
        }

        public DateTime ImportDate
        {
            get { return importDate; }
            set
            {
                importDate = value;
                OnPropertyChanged("ImportDate");
            }
        }

        public string ImportedBy
        {
            get { return importedBy; }
            set
            {
                importedBy = value;
                OnPropertyChanged("ImportedBy");
            }
        }

        public Dictionary<string, ObservableCollection<CRCell_LabelAndValue>> NutrientCells
        {
            get { return nutrientCells; }
            set
            {
                nutrientCells = value;
                OnPropertyChanged("NutrientCells");
            }
        }

        private ObservableCollection<SoilTest_Nutrient> _Nutrients;

        public ObservableCollection<SoilTest_Nutrient> Nutrients
        {
            get { return _Nutrients; }
            set
            {
                _Nutrients = value;
                OnPropertyChanged("Nutrients");
            }
        }

        /// <summary>
        /// Kept so that every RefreshData re-reads the test from it. A null value sends RefreshData
        /// down the navigate-back branch.
        /// </summary>
        private SoilTestViewOnly_Args args;

        // we need to add a ScreenTitle here - so that GlobalFarmViewer can display the Title
        public string ScreenTitle
        {
            get
            {
                string title = "View Soil Test ";
                return title;
            }
        }

        /// <summary>
        /// A null _args is accepted; it leads RefreshData to navigate back.
        /// </summary>
        public SoilTestViewOnly_ViewModel(NavigationState navigationState, SoilTestViewOnly_Args _args) : base(navigationState)
        {

            // Stored before anything else because RefreshData, called at the end, reads args.
            args = _args;

            // Both collections must exist before RefreshData runs, since it calls
            // NutrientCells.Clear() unconditionally and a null dictionary would throw
            // NullReferenceException.
            NutrientCells = new Dictionary<string, ObservableCollection<CRCell_LabelAndValue>>();

            Nutrients = new ObservableCollection<SoilTest_Nutrient>();

            RefreshData();
        }

        /// <summary>
        /// Header properties are set only when their lookups succeed, so a missing field, field
        /// area or contact leaves the earlier value in place. Cells are appended to _cells in the
        /// exact order of the calls below, and that order is the display order.
        /// </summary>
        public override void RefreshData()
        {
            if (args != null)
            {
                soilTest = args.soilTest;
            }
            else
            {
                soilTest = null;

            }

            // Runs even when soilTest is null, before the navigate-back branch.
            NutrientCells.Clear();

            if (soilTest != null)
            {
                // The managers take IDs as strings, so each Guid is converted with ToString.
                FieldDB field = FieldDB_Manager.getField(soilTest.FieldID.ToString());
                if (field != null)
                {
                    FieldName = field.fieldName;
                }

                SoilTestFieldAreaDB fieldArea = SoilTestFieldAreaDB_Manager.getSoilTestFieldArea(soilTest.SoilTestFieldAreaID.ToString());
                if (fieldArea != null)
                {
                    SoilTestFieldArea = fieldArea.fieldArea;
                }

                // Copied without checks, so the import date is set even when the lookups above
                // found nothing.
                this.ImportDate = soilTest.ImportDate;

                // Guid.Empty means no importer was recorded, so the lookups are skipped and
                // ImportedBy keeps what it held before. Otherwise the name comes from the farm
                // contact, then from its contact record, and a missing link at either step also
                // leaves ImportedBy unchanged.
                if (soilTest.ImportedByFarmContactID != Guid.Empty)
                {
                    FarmContactDB farmContact = FarmContactDB_Manager.getFarmContact(soilTest.ImportedByFarmContactID.ToString());
                    if (farmContact != null)
                    {
                        ContactDB contact = FarmContactDB_Manager.ContactDB(farmContact);
                        if (contact != null)
                        {
                            ImportedBy = ContactDB_Manager.FullName(contact);
                        }
                    }
                }

                // Every measurement follows the same pattern. StripOutZeros turns empty, "0" and
                // "0.0" into "", so an untested or zero value adds no row. The format string then
                // chooses how many decimals are shown; for example, an OM% of "3.46" becomes "3.5"
                // under {0:0.0}.
                string omPercent = StripOutZeros(soilTest.OMPercent);
                if (omPercent != "") { AddNutrientCell("OM%", omPercent, "{0:0.0}"); }
                string pH = StripOutZeros(soilTest.pH);
                if (pH != "") { AddNutrientCell("pH", pH, "{0:0.0}"); }
                string P = StripOutZeros(soilTest.P);
                // {0:0} shows whole numbers only, so a P of "17.6" displays as "18".
                if (P != "") { AddNutrientCell("P", P, "{0:0}"); }
                string P_Olsen = StripOutZeros(soilTest.P_Olsen);
                if (P_Olsen != "") { AddNutrientCell("P Olsen", P_Olsen, "{0:0}"); }
                string P_MK = StripOutZeros(soilTest.P_MK);
                if (P_MK != "") { AddNutrientCell("P MK", P_MK, "{0:0}"); }
                string K = StripOutZeros(soilTest.K);
                if (K != "") { AddNutrientCell("K", K, "{0:0}"); }
                string S = StripOutZeros(soilTest.S);
                if (S != "") { AddNutrientCell("S", S, "{0:0}"); }
                string S_SubSoil = StripOutZeros(soilTest.S_SubSoil_ppm);
                if (S_SubSoil != "") { AddNutrientCell("S Subsoil ppm", S_SubSoil, "{0:0}"); }
                string Cl = StripOutZeros(soilTest.Cl);
                if (Cl != "") { AddNutrientCell("Cl", Cl, "{0:0}"); }
                string Zn = StripOutZeros(soilTest.Zn);
                // Two decimals here, so a Zn of "0.5" is shown as "0.50". The text "0.00" is not
                // one of the stripped forms, so it adds a row showing 0.00.
                if (Zn != "") { AddNutrientCell("Zn subsoil", Zn, "{0:0.00}"); }
                string Cu = StripOutZeros(soilTest.Cu);
                if (Cu != "") { AddNutrientCell("Cu subsoil", Cu, "{0:0.00}"); }
                string B = StripOutZeros(soilTest.B);
                if (B != "") { AddNutrientCell("B", B, "{0:0.00}"); }
                string Salinity = StripOutZeros(soilTest.Salinity);
                if (Salinity != "") { AddNutrientCell("Salinity", Salinity, "{0:0.00}"); }
                string SalinitySubSoil = StripOutZeros(soilTest.SalinitySubSoil);
                if (SalinitySubSoil != "") { AddNutrientCell("Salinity SubSoil", SalinitySubSoil, "{0:0.00}"); }
                string NO3 = StripOutZeros(soilTest.NO3);
                if (NO3 != "") { AddNutrientCell("NO3", NO3, "{0:0}"); }
                string NO3SubSoil = StripOutZeros(soilTest.NO3SubSoil);
                if (NO3SubSoil != "") { AddNutrientCell("NO3 subsoil", NO3SubSoil, "{0:0}"); }
                // This property, like BrayP1_ppm below, is turned into text with ToString first,
                // so the same zero checks as for the string fields apply to its text form.
                string NO3_0_12ppm = StripOutZeros(soilTest.NO3_0_12ppm.ToString());
                // The label contains an escaped quote, so it displays as NO3 0-12" ppm with a
                // literal inch mark.
                if (NO3_0_12ppm != "") { AddNutrientCell("NO3 0-12\" ppm", NO3_0_12ppm, "{0:0.0}"); }
                string NO3_0_6 = StripOutZeros(soilTest.NO3_0_6);
                if (NO3_0_6 != "") { AddNutrientCell("NO3 0-6\"", NO3_0_6, "{0:0.0}"); }
                string NO3_6_24 = StripOutZeros(soilTest.NO3_6_24);
                if (NO3_6_24 != "") { AddNutrientCell("NO3 6-24\"", NO3_6_24, "{0:0.0}"); }
                string TOTAL_N = StripOutZeros(soilTest.Total_N);
                if (TOTAL_N != "") { AddNutrientCell("Total N", TOTAL_N, "{0:0.0}"); }
                string Mn = StripOutZeros(soilTest.Mn);
                // {0:0.###} keeps up to three decimals and drops trailing zeros: "0.12345" shows
                // as "0.123" and "2.50" as "2.5".
                if (Mn != "") { AddNutrientCell("Mn", Mn, "{0:0.###}"); }
                string Texture = StripOutZeros(soilTest.Texture);
                // From here most rows pass an empty format. That bypasses FormatDouble, so the
                // stored text is shown unchanged, non-numeric values included.
                if (Texture != "") { AddNutrientCell("Texture", Texture, ""); }
                string P_BrayP1 = StripOutZeros(soilTest.BrayP1_ppm.ToString());
                if (P_BrayP1 != "") { AddNutrientCell("P_Bray ppm", P_BrayP1, ""); }
                string Mg_ppm = StripOutZeros(soilTest.Magnesium_ppm);
                if (Mg_ppm != "") { AddNutrientCell("Mg ppm", Mg_ppm, ""); }
                string Ca_ppm = StripOutZeros(soilTest.Calcium_ppm);
                if (Ca_ppm != "") { AddNutrientCell("Calcium ppm", Ca_ppm, ""); }
                string Fe_ppm = StripOutZeros(soilTest.Iron_ppm);
                if (Fe_ppm != "") { AddNutrientCell("Fe ppm", Fe_ppm, ""); }
                string Al_ppm = StripOutZeros(soilTest.Aluminum_ppm);
                if (Al_ppm != "") { AddNutrientCell("Al ppm", Al_ppm, ""); }
                string Na_ppm = StripOutZeros(soilTest.Na_ppm);
                if (Na_ppm != "") { AddNutrientCell("Na ppm", Na_ppm, ""); }
                string P_Sat = StripOutZeros(soilTest.P_SaturationPercent);
                if (P_Sat != "") { AddNutrientCell("P_Sat", P_Sat, ""); }
                string Mg_Percent = StripOutZeros(soilTest.Mg_Percent);
                if (Mg_Percent != "") { AddNutrientCell("Mg %", Mg_Percent, ""); }
                string Ca_Percent = StripOutZeros(soilTest.Ca_Percent);
                if (Ca_Percent != "") { AddNutrientCell("Ca %", Ca_Percent, ""); }
                string H_Percent = StripOutZeros(soilTest.H_Percent);
                if (H_Percent != "") { AddNutrientCell("H %", H_Percent, ""); }
                string Na_Percent = StripOutZeros(soilTest.Na_Percent);
                if (Na_Percent != "") { AddNutrientCell("Na %", Na_Percent, ""); }
                string K_Percent = StripOutZeros(soilTest.K_Percent);
                if (K_Percent != "") { AddNutrientCell("K %", K_Percent, ""); }
                string SampleDepth = StripOutZeros(soilTest.SampleDepth);
                if (SampleDepth != "") { AddNutrientCell("SampleDepth", SampleDepth, ""); }
                string pH_Buffer = StripOutZeros(soilTest.pH_Buffer);
                if (pH_Buffer != "") { AddNutrientCell("pH Buffer", pH_Buffer, ""); }
                string pH_SubSoil = StripOutZeros(soilTest.PH_SubSoil);
                if (pH_SubSoil != "") { AddNutrientCell("pH Subsoil", pH_SubSoil, ""); }
                string CEC = StripOutZeros(soilTest.CEC);
                // {0:0.#} shows at most one decimal and no trailing zero: "15.04" shows as "15"
                // and "12.36" as "12.4".
                if (CEC != "") { AddNutrientCell("CEC", CEC, "{0:0.#}"); }
                string KperMg = StripOutZeros(soilTest.KperMg);
                if (KperMg != "") { AddNutrientCell("KperMg", KperMg, ""); }
                string Bicarb = StripOutZeros(soilTest.Bicarb);
                if (Bicarb != "") { AddNutrientCell("Bicarb", Bicarb, ""); }
                string VAST = StripOutZeros(soilTest.VAST);
                if (VAST != "") { AddNutrientCell("VAST", VAST, ""); }
                string SLAN = StripOutZeros(soilTest.SLAN);
                if (SLAN != "") { AddNutrientCell("SLAN", SLAN, ""); }
                string ExcessLime = StripOutZeros(soilTest.ExcessLime);
                if (ExcessLime != "") { AddNutrientCell("ExcessLime", ExcessLime, ""); }
                string Solvita = StripOutZeros(soilTest.Solvita);
                if (Solvita != "") { AddNutrientCell("Solvita", Solvita, ""); }
                string H2O_Nitrate = StripOutZeros(soilTest.H2O_Nitrate);
                if (H2O_Nitrate != "") { AddNutrientCell("H2O Nitrate", H2O_Nitrate, ""); }
                string H2O_Ammoniacal = StripOutZeros(soilTest.H2O_Ammoniacal);
                if (H2O_Ammoniacal != "") { AddNutrientCell("H2O Ammoniacal", H2O_Ammoniacal, ""); }
                string CN_Ratio = StripOutZeros(soilTest.CN_Ratio);
                if (CN_Ratio != "") { AddNutrientCell("CN Ratio", CN_Ratio, ""); }
                string Organic_N_WEON = StripOutZeros(soilTest.Organic_N_WEON);
                if (Organic_N_WEON != "") { AddNutrientCell("OrganicNWEON", Organic_N_WEON, ""); }
                string Inorganic_N = StripOutZeros(soilTest.Inorganic_N);
                if (Inorganic_N != "") { AddNutrientCell("InorganicN", Inorganic_N, ""); }
                string MacWEON = StripOutZeros(soilTest.MacWEON);
                if (MacWEON != "") { AddNutrientCell("MacWEON", MacWEON, ""); }
                string WEOC = StripOutZeros(soilTest.WEOC);
                if (WEOC != "") { AddNutrientCell("WEOC", WEOC, ""); }
                string Total_Est_N_Release = StripOutZeros(soilTest.Total_Est_N_Release);
                if (Total_Est_N_Release != "") { AddNutrientCell("Total Est N Release", Total_Est_N_Release, ""); }
                string Total_P_H3A = StripOutZeros(soilTest.Total_P_H3A);
                if (Total_P_H3A != "") { AddNutrientCell("Total P H3A", Total_P_H3A, ""); }
                string Inorganic_P_H3A = StripOutZeros(soilTest.Inorganic_P_H3A);
                if (Inorganic_P_H3A != "") { AddNutrientCell("Inorganic P H3A", Inorganic_P_H3A, ""); }
                string Organic_P_H3A = StripOutZeros(soilTest.Organic_P_H3A);
                if (Organic_P_H3A != "") { AddNutrientCell("Organic P H3A", Organic_P_H3A, ""); }
                string Available_P2O5 = StripOutZeros(soilTest.Available_P2O5);
                if (Available_P2O5 != "") { AddNutrientCell("Available P205", Available_P2O5, ""); }
                string K_H3A = StripOutZeros(soilTest.K_H3A);
                if (K_H3A != "") { AddNutrientCell("K H3A", K_H3A, ""); }
                string Ca_H3A = StripOutZeros(soilTest.Ca_H3A);
                if (Ca_H3A != "") { AddNutrientCell("Ca H3A", Ca_H3A, ""); }
                string Ca_Sat = StripOutZeros(soilTest.Ca_Sat);
                if (Ca_Sat != "") { AddNutrientCell("Ca Sat", Ca_Sat, ""); }
                string Fe_H3A = StripOutZeros(soilTest.Fe_H3A);
                if (Fe_H3A != "") { AddNutrientCell("Fe H3A", Fe_H3A, ""); }
                string Al_H3A = StripOutZeros(soilTest.Al_H3A);
                if (Al_H3A != "") { AddNutrientCell("Al H3A", Al_H3A, ""); }
                string Fe_and_Al_Factor = StripOutZeros(soilTest.Fe_and_Al_Factor);
                if (Fe_and_Al_Factor != "") { AddNutrientCell("Fe and Al Factor", Fe_and_Al_Factor, ""); }
                string CropStage = StripOutZeros(soilTest.CropStage);
                if (CropStage != "") { AddNutrientCell("CropStage", CropStage, ""); }
                string ZoneID = StripOutZeros(soilTest.ZoneID);
                if (ZoneID != "") { AddNutrientCell("ZoneID", ZoneID, ""); }
                string LayerID = StripOutZeros(soilTest.LayerID);
                if (LayerID != "") { AddNutrientCell("LayerID", LayerID, ""); }
                string SampleID = StripOutZeros(soilTest.SampleID);
                if (SampleID != "") { AddNutrientCell("SampleID", SampleID, ""); }
                string TestPackage = StripOutZeros(soilTest.TestPackage);
                if (TestPackage != "") { AddNutrientCell("Test Package", TestPackage, ""); }
                string Acid_Sat = StripOutZeros(soilTest.Acid_Sat);
                if (Acid_Sat != "") { AddNutrientCell("Acid Sat", Acid_Sat, ""); }
                string Ca_Colon_Mg = StripOutZeros(soilTest.Ca_Colon_Mg);
                if (Ca_Colon_Mg != "") { AddNutrientCell("Ca:mg", Ca_Colon_Mg, ""); }
                string Ca_Plus_Mg_Over_K = StripOutZeros(soilTest.Ca_Plus_Mg_Over_K);
                if (Ca_Plus_Mg_Over_K != "") { AddNutrientCell("(Ca+Mg)/K AmAc", Ca_Plus_Mg_Over_K, ""); }
                string Cl_ppm = StripOutZeros(soilTest.Cl_ppm);
                if (Cl_ppm != "") { AddNutrientCell("Cl ppm", Cl_ppm, ""); }
                string Clay_Percent = StripOutZeros(soilTest.Clay_Percent);
                if (Clay_Percent != "") { AddNutrientCell("Clay %", Clay_Percent, ""); }
                string Density = StripOutZeros(soilTest.Density);
                if (Density != "") { AddNutrientCell("Density", Density, ""); }
                string Exch_Acid_KCl = StripOutZeros(soilTest.Exch_Acid_KCl);
                if (Exch_Acid_KCl != "") { AddNutrientCell("Exch Acid KCl", Exch_Acid_KCl, ""); }
                string Mg_Colon_K = StripOutZeros(soilTest.Mg_Colon_K);
                if (Mg_Colon_K != "") { AddNutrientCell("Mg:k", Mg_Colon_K, ""); }
                string Mo_ppm = StripOutZeros(soilTest.Mo_ppm);
                if (Mo_ppm != "") { AddNutrientCell("Mo ppm", Mo_ppm, ""); }
                string Na_Colon_K = StripOutZeros(soilTest.Na_Colon_K);
                if (Na_Colon_K != "") { AddNutrientCell("Na:K", Na_Colon_K, ""); }
                string S_ppm = StripOutZeros(soilTest.S_ppm);
                if (S_ppm != "") { AddNutrientCell("S ppm", S_ppm, ""); }
                string S_SubSoil_lb = StripOutZeros(soilTest.S_SubSoil_lb);
                if (S_SubSoil_lb != "") { AddNutrientCell("S Subsoil lb", S_SubSoil_lb, ""); }
                string S_Value = StripOutZeros(soilTest.S_Value);
                if (S_Value != "") { AddNutrientCell("S Value", S_Value, ""); }
                string Test_Units = StripOutZeros(soilTest.Test_Units);
                if (Test_Units != "") { AddNutrientCell("Test Units", Test_Units, ""); }
                
            }
            else
            {
                // With no test there is nothing to show, so the screen asks the navigation
                // coordinator to go back.
                navigationState.navigationCoordinator.Back();
            }
        }

        /// <summary>
        /// Creates one label and value cell and appends it to the inherited _cells list, so rows
        /// build up in call order. An empty decimalFormat copies nutrientValue as given. Any other
        /// format re-parses the value as a number through FormatDouble, so text that does not parse
        /// shows as a formatted zero; for example, "n/a" with {0:0.0} becomes "0.0".
        /// </summary>
        private void AddNutrientCell(string nutrientLabel, string nutrientValue, string decimalFormat)
        {
            CRCell_LabelAndValue cell = new CRCell_LabelAndValue();
            cell.Label = nutrientLabel;
            if (decimalFormat == "")
            {
                cell.Value = nutrientValue;
            }
            else
            {
                cell.Value = FormatDouble(nutrientValue, decimalFormat);
            }

            _cells.Add(cell);

            // Flips once per added cell. RefreshData does not reset it, so its state carries
            // across refreshes.
            alternate = !alternate;
        }

        /// <summary>
        /// Maps exactly "", "0" and "0.0" to an empty string, which RefreshData treats as no value.
        /// The test is plain string equality, not a numeric comparison, so "0.00" and " 0" are
        /// returned as they are. Null is returned as null, and because null differs from "",
        /// RefreshData still adds a row for it.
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
        /// Parses with the invariant culture and NumberStyles.Any, so the decimal separator is a
        /// dot and thousands separators, signs, parentheses and exponents are accepted; "1,234"
        /// parses as 1234 and shows as "1234" under {0:0}. Null or unparseable text becomes 0.
        /// </summary>
        private string FormatDouble(string doubleString, string doubleformat)
        {
            double aDouble = 0;
            if (!double.TryParse(doubleString, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out aDouble))
            {
                aDouble = 0;
            }

            // No format provider is passed, so the output uses the current culture's separators
            // even though the input was parsed invariantly. Under a comma-decimal culture, "6.48"
            // with {0:0.0} shows as "6,5".
            return (string.Format(doubleformat, aDouble));
        }
    }
}
